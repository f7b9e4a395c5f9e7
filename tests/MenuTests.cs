/*
 * Tests for the menus and the screen: audio settings and music changes, panel navigation and
 * effects, scroll arrows, and the menu's background traffic and car shop. The helpers read the two
 * mixer volumes from the sound manager and play one round until the cars crash. Volumes set on the
 * sliders are written to the mixer and are still there after Restart. Several checks split the
 * screen log at the game-over status so they can compare the music before and after the crash.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// GetFloat writes each exposed mixer parameter into its out variable. The pair is (music, sfx)
    /// in decibels.
    /// </summary>
    static (float, float) Mixer()
    {
        Manager_Sound.s_Instance.GlobalMixer.GetFloat("Music Volume", out float music);
        Manager_Sound.s_Instance.GlobalMixer.GetFloat("SFX Volume", out float sfx);
        return (music, sfx);
    }

    static bool Shown(string name) => TestGame.Shown(name);

    /// <summary>
    /// Marks the tutorial done so Play on the owned first map starts a round without the tutorial
    /// prompt. It returns the screen log from before and after the crash.
    /// </summary>
    static string PlayUntilCrash(TestGame game)
    {
        GameDataManager.s_Instance.SaveIsTutorialCompleted();
        string log = game.Do("click ButtonPlay", "wait 1", "click ButtonPlay", "wait 0.5", "screen");
        Assert.True(Shown("FadeIn"));   // switched off by its clip 1 s in
        // Waits at most 120 × 0.5 s = 60 s of game time for GameOver, so a round with no crash
        // cannot hang the test.
        for (int i = 0; i < 120 && Global_Settings.s_GameStatus != GameStatus.GameOver; i++) game.Do("wait 0.5");
        return log + game.Do("screen");
    }

    [Fact]
    public void VolumesSetTheMixerAndComeBackAndMusicAndSoundsFollowThePlay()
    {
        using var game = new TestGame();
        Manager_Sound sound = Manager_Sound.s_Instance;
        // Each click plays one effect (coin bag, button, buy, camera), and all four are checked
        // while still playing.
        game.Do("wait 2.6", "click ButtonClaim", "click ButtonStore", "click ButtonVideo", "click ButtonShare", "wait 1");
        Assert.True(sound.CoinBagEffect.isPlaying && sound.ButtonEffect.isPlaying && sound.BuyEffect.isPlaying && sound.CameraShoot.isPlaying);
        // The music slider at 2 of 5 gives 80 × (2/5 − 1) = −48 dB. The SFX button mutes, giving
        // −80 dB.
        game.Do("click ButtonBack", "wait 0.5", "click ButtonSetting", "wait 0.5", "set MusicSlider 2", "click ButtonSFX");
        Assert.Equal((-48f, -80f), Mixer());

        game.Restart();

        // The mixer gets the saved volumes back at startup, before the settings panel is opened.
        Assert.Equal((-48f, -80f), Mixer());
        string screen = game.Do("click ButtonSetting", "wait 0.5", "screen");
        Assert.Contains("slider MusicSlider 2/5\nslider SFXSlider 0/5", screen);
        Assert.Contains("music MenuMusic", screen);
        game.Do("click ButtonBack", "wait 0.5");
        // Splitting at the game-over status gives round[0] with the music in play and round[1]
        // with what followed the crash.
        string[] round = PlayUntilCrash(game).Split("status GameOver");
        Assert.Contains("music GameplayMusic", round[0]);
        Assert.DoesNotContain("music MenuMusic", round[0]);
        Assert.Matches("music GameOverMusic(?s).*music Engine.*sound Effect", round[1]);
        Assert.DoesNotContain("GameplayMusic", round[1]);
        screen = game.Do("click ButtonMenu", "wait 1", "screen");
        Assert.Contains("music MenuMusic", screen);
        Assert.DoesNotContain("GameOverMusic", screen);
    }

    [Fact]
    public void TogglesSwitchAtTheThresholdAndTheMixerGets80TimesVOver5Minus1()
    {
        using var game = new TestGame();
        // The music slider at 0.05 is at or below the threshold, so the toggle turns music fully
        // on (0 dB). SFX at 3.75 gives 80 × (3.75/5 − 1) = −20 dB.
        game.Do("click ButtonSetting", "wait 0.5", "set MusicSlider 0.05", "click ButtonMusic", "set SFXSlider 3.75");
        Assert.Equal((0f, -20f), Mixer());
        // Just above the threshold, the same toggle mutes instead (−80 dB).
        game.Do("set MusicSlider 0.06", "click ButtonMusic");
        Assert.Equal(-80f, Mixer().Item1);
    }

    [Fact]
    public void PanelsOpenCloseAndGoBackAndTheScreenEffectsRun()
    {
        using var game = new TestGame();
        var title = (RectTransform)TestGame.Named("Title").transform;   // slides up from -600
        Transform spinner = TestGame.Named("Spinner").transform;
        game.Do("wait 0.6", "click ButtonClaim", "wait 0.5");
        // After the reward panel closes, the title has finished moving up to y = 120.
        Assert.Equal(120f, title.anchoredPosition.y);
        foreach (var (button, panel) in new[] { ("ButtonAchievement", "UI_Achievement"), ("ButtonSetting", "UI_Setting"),
            ("ButtonInformation", "UI_Information"), ("ButtonCarShop", "UI_ShopCar"), ("ButtonStore", "UI_IAPShop"), ("ButtonPlay", "UI_ChooseMap") })
        {
            Assert.Contains("panel " + panel, game.Do("click " + button, "wait 1", "screen"));
            Assert.False(Shown("UI_Menu"));
            // Choosing a map zooms the menu camera in below 18.1 and hides the title.
            if (panel == "UI_ChooseMap") Assert.True(Camera.main.orthographicSize < 18.1f && !Shown("Title"));
            if (panel == "UI_IAPShop") Assert.NotEqual(0f, TestGame.Named("CoinIcon").transform.eulerAngles.y);
            if (panel == "UI_Information")
            {
                Transform credits = TestGame.Named("Credits").transform;
                float y = credits.localPosition.y;
                game.Do("wait 1");
                // The credits scroll 5 units in 1 s. Holding the pointer for 2 s must not move
                // them.
                Assert.Equal(y + 5, credits.localPosition.y, 0.1f);
                game.Do("hold 100 100 2");
                Assert.Equal(y + 5, credits.localPosition.y, 0.1f);
                Assert.Contains("OpenURL: https://www.facebook.com/ExampleStudio/", game.Do("click ButtonWebsite"));
            }
            game.Do("click ButtonBack", "wait 1");
            Assert.False(Shown(panel));
            Assert.True(Shown("UI_Menu") && Shown("Title"));
        }
        // Every Back restores the menu camera size of 28.
        Assert.Equal(28f, Camera.main.orthographicSize, 1);
        Assert.False(Shown("Loading"));
        Assert.NotEqual(0f, spinner.eulerAngles.z);
        // A tap spawns exactly one brick, which is removed within 1.4 s.
        game.Do("tap 300 300");
        Assert.Single(Host.Objects, o => o.name == "Brick(Clone)");
        game.Do("wait 1.4");
        Assert.DoesNotContain(Host.Objects, o => o.name == "Brick(Clone)");
        // Waits up to 60 s for a menu coin to appear. Then it must deactivate itself within 5 s.
        for (int i = 0; i < 120 && !game.Do("screen").Contains("\ncoin"); i++) game.Do("wait 0.5");
        var coin = Object.FindObjectOfType<Coins_Auto>().gameObject;
        game.Do("wait 5");
        Assert.False(coin.activeSelf);

        Screen.width = 1024;
        Screen.height = 768;
        string round = PlayUntilCrash(game);
        // At 4:3 the camera viewport is 0.75 of the screen height, centred, so y = (1 − 0.75) / 2
        // = 0.125.
        Assert.Equal(0.75f, Camera.main.rect.height, 0.001f);   // 4:3: letterboxed, centred
        Assert.Equal(0.125f, Camera.main.rect.y, 0.001f);
        // The crash activates pooled crack pieces, which are off again 3 s later.
        var pieces = Manager_Pool.sInstance.pieceCrack[0].objectList;
        Assert.Contains(pieces, p => p.activeSelf);
        game.Do("wait 3");
        Assert.DoesNotContain(pieces, p => p.activeSelf);
        Assert.False(Shown("FadeIn"));
    }

    [Fact]
    public void ScrollArrowsFollowThePosition()
    {
        using var game = new TestGame();
        game.Do("click ButtonPlay", "wait 1");
        Assert.True(!Shown("ArrowLeft") && Shown("ArrowRight"));
        game.Do("click ArrowRight");
        Assert.True(Shown("ArrowLeft") && !Shown("ArrowRight"));
        // Setting the position does not run the limit check, so it is called directly. At 0.5
        // neither end is reached and both arrows show.
        TestGame.Find<ChooseMapManager>().scrollRect.horizontalNormalizedPosition = 0.5f;   // as a drag leaves it
        TestGame.Find<UI_ScrollScreen>().Scrollrect_litmit_detect();
        Assert.True(Shown("ArrowLeft") && Shown("ArrowRight"));
        game.Do("click ArrowLeft");
        Assert.True(!Shown("ArrowLeft") && Shown("ArrowRight"));
    }

    [Fact]
    public void BehindTheMenuTrafficRunsAndTheCarShopLinesUpItsCars()
    {
        using var game = new TestGame();
        // Over 30 s of game time, the ambient car is expected both to drive toward −z and to jump
        // back to a larger z.
        Transform ambient = TestGame.Named("AmbientCar0").transform;
        var seen = new HashSet<CarMovementController>();
        bool fast = false, drove = false, cameBack = false;
        for (int i = 0; i < 120; i++)
        {
            float z = ambient.position.z;
            game.Do("wait 0.25");
            drove |= ambient.position.z < z;
            cameBack |= ambient.position.z > z;
            foreach (GameObject car in Manager_Pool.sInstance.carActivationList)
            {
                var c = car.GetComponent<CarMovementController>();
                seen.Add(c);
                // A pooled car counts as fast when it is at full acceleration, faster than 100,
                // and within 30 units of the origin.
                fast |= c.isAccelerationMax && c.speed > 100 && c.transform.position.magnitude < 30;   // sped up at the centre
            }
        }
        Assert.True(seen.Count >= 3 && fast && drove && cameBack);
        // At least one car seen earlier has been deactivated and returned to the pool.
        Assert.Contains(seen, c => !c.gameObject.activeSelf);

        game.Do("click ButtonClaim", "click ButtonCarShop", "wait 0.5");
        CarShop shop = TestGame.Find<CarShop>();
        Assert.True(shop.cameraShop.enabled);
        var points = shop.listCar.Select(c => shop.cameraShop.WorldToViewportPoint(c.transform.position)).ToList();
        // Shop cars are shown on the UI layer with their movement controller off, so they stay in
        // place.
        Assert.All(shop.listCar, c => Assert.True(c.activeInHierarchy && !c.GetComponent<CarMovementController>().enabled && c.layer == (int)CurrentLayer.UI));
        Assert.All(points, p => Assert.True(p.x > 0 && p.x < 1 && p.y > 0 && p.y < 1 && p.z > 0));
        // Every car lies inside the shop camera's viewport, in front of it, and ordered left to
        // right in list order.
        Assert.True(points[0].x < points[1].x && points[1].x < points[2].x);
    }
}
