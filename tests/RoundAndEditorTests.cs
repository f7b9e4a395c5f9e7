/*
 * Tests for the round and the map editor: crash and game over, pause and resume, play again,
 * returning to the menu, and building and selling on the first map. The helpers start a round or
 * the editor on the owned first map, wait for an unsteered crash, turn world points into screen
 * coordinates for taps, and read saved lots and achievements. Several tests set the game manager's
 * score and rush count directly and call GameOver to check the results without playing. Saved
 * values are checked again after Restart to show they persist.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Jobs 18-21: crash and game over, pause and resume, play again and back to menu, the map editor.
public class RoundAndEditorTests
{
    /// <summary>
    /// Shortcuts to the global status and the round's game manager, both read after every scripted
    /// step.
    /// </summary>
    static GameStatus Status => Global_Settings.s_GameStatus;
    static Game_Manager Game => Game_Manager.sInstance;

    // A new player who has done the tutorial starts a round on the first map (or edits it).
    static TestGame Start(string item = "ButtonPlay")
    {
        var game = new TestGame();
        GameDataManager.s_Instance.SaveIsTutorialCompleted();
        game.Do("click ButtonPlay", "wait 1", "click " + item, "wait 3");
        return game;
    }

    // Nobody steers, so the crossing lanes end the round.
    static void Crash(TestGame game)
    {
        // Caps the wait at 600 × 0.5 s = 300 s of game time.
        for (int i = 0; i < 600 && Status != GameStatus.GameOver; i++) game.Do("wait 0.5");
        Assert.Equal(GameStatus.GameOver, Status);
    }

    /// <summary>
    /// Projects a world point through the main camera. The screen coordinates are truncated to
    /// integers and joined with a space for tap commands.
    /// </summary>
    static string At(Vector3 world)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(world);
        return (int)p.x + " " + (int)p.y;
    }

    static BuildingPosition Lot(int i) => MapManager.s_Instance.buildingPositionList[i];

    /// <summary>
    /// Reads the saved yaw of the building on one City lot. Single throws if the lot has no saved
    /// record or more than one.
    /// </summary>
    static int Rotation(int lot) => Mathf.RoundToInt(GameDataManager.s_Instance.GetBuildingPosDataList(MapID.City)
        .Single(p => (int)p.positionID == lot).buildingRotation.eulerAngles.y);

    static int Achievement(AchievementID id) => AchievementManager.s_Instance.GetValueAchievement(id);

    [Fact]
    public void TwoVehiclesCrashAndTheRoundEnds()
    {
        using var game = Start();
        float size = Camera.main.orthographicSize;
        Crash(game);
        // Crashed cars are found by their animator's crash flag. Each debris particle colour must
        // match the material colour of one crashed car.
        var crashed = Object.FindObjectsOfType<CarMovementController>().Where(c => c.GetComponent<Animator>().GetBool("crash"));
        var pieces = Object.FindObjectsOfType<Piece_Auto>().Select(p => p.particle.main.startColor.color).ToList();
        Assert.NotEmpty(pieces);
        Assert.All(pieces, c => Assert.Contains(c, crashed.Select(v => v.carRender.sharedMaterials[v.indexMaterial].color)));
        string screen = game.Do("wait 2", "screen");
        // 500 is the untouched starting coin total.
        Assert.Contains("text GameOverCoins: \"500\"", screen);
        Assert.Contains("text Rushes: \"" + Game.rushs + "\"", screen);
        Assert.Contains("text BestScore: \"" + Achievement(AchievementID.HighScore) + "\"", screen);
        Assert.Contains("music GameOverMusic", screen);
        Assert.DoesNotContain("button ButtonPause", screen);
        Assert.Equal(Game.score, Social.reportedScores.Last().value);
        // After game over, the camera has turned more than 5° and zoomed out from its in-play
        // size.
        Assert.True(Camera.main.transform.eulerAngles.y > 5 && Camera.main.orthographicSize > size);
    }

    [Fact]
    public void GameOverKeepsTheBestScoreAddsRushesAndLogsTheScoreRange()
    {
        using var game = Start();
        (int score, int rushs, string label, int best, int rushTotal, string range)[] rounds = {
            (25, 3, "New High Score", 25, 3, "20~50"), (10, 2, "High Score", 25, 5, "0~20"),
            (120, 0, "New High Score", 100, 5, ">100") };
        foreach (var r in rounds)
        {
            Game.score = r.score;
            Game.rushs = r.rushs;
            Game.GameOver();
            string screen = game.Do("screen");
            Assert.Contains("text HighScoreLabel: \"" + r.label + "\"", screen);
            Assert.Equal(r.label != "High Score", TestGame.Shown("NewBestBadge"));
            Assert.Contains("text BestScore: \"" + r.best + "\"", screen);
            Assert.Equal(r.rushTotal, Achievement(AchievementID.RushCar));
            // The logged hit names the score band, for example 20~50 for 25.
            Assert.Equal("event Score/Score /" + r.range + "/1", GoogleAnalyticsV4.Hits.Last());
            game.Do("click ButtonAgain", "wait 2.5");
        }
        // After Restart, the capped best score and the rush total are both read back from saved
        // data.
        game.Restart();   // both achievements were saved
        Assert.Equal((100, 5), (Achievement(AchievementID.HighScore), Achievement(AchievementID.RushCar)));
    }

    [Fact]
    public void PauseStopsTimeAndResumeCountsDownOnRealTime()
    {
        using var game = Start();
        Assert.Contains("panel UI_Setting", game.Do("click ButtonPause", "screen"));
        // timeScale 0 stops Time.time. It must be unchanged after the whole resume countdown,
        // which shows the countdown runs on unscaled time.
        float time = Time.time;
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(GameStatus.Pause, Status);
        string screen = game.Do("wait 1", "click ButtonResume", "screen");
        Assert.DoesNotContain("panel UI_Setting", screen);
        // Resume closes the panel and counts down 3, 2, 1 before play continues at normal speed.
        Assert.Contains("text ResumeCount: \"3\"", screen);
        Assert.Contains("text ResumeCount: \"2\"", game.Do("wait 1.5", "screen"));
        Assert.Contains("text ResumeCount: \"1\"", game.Do("wait 1", "screen"));
        Assert.Equal(time, Time.time);
        Assert.Contains("button ButtonPause", game.Do("wait 1", "screen"));
        Assert.Equal(GameStatus.Playing, Status);
        Assert.Equal(1, Time.timeScale);
        // Pausing the application during play opens the same settings panel and stops time.
        Host.Pause(true);   // sent to the background in play: paused the same way
        Assert.Contains("panel UI_Setting", game.Do("screen"));
        Assert.Equal((GameStatus.Pause, 0f), (Status, Time.timeScale));
    }

    [Fact]
    public void PlayAgainClearsTheBoardAndTheMenuButtonGoesBackToTheTopMenu()
    {
        using var game = Start();
        Crash(game);
        string screen = game.Do("click ButtonAgain", "screen");
        // Play again removes all vehicles, coins and debris, resets score and rushes, and restarts
        // the Ready countdown.
        Assert.DoesNotContain("vehicle ", screen);
        Assert.DoesNotContain("coin at", screen);
        Assert.Empty(Object.FindObjectsOfType<Piece_Auto>());
        Assert.Contains("text Countdown: \"Ready\"", screen);
        Assert.Equal((0, 0), (Game.score, Game.rushs));
        screen = game.Do("wait 2.5", "screen");
        Assert.Contains("button ButtonPause", screen);
        Assert.Contains("text Score: \"0\"", screen);
        Crash(game);
        screen = game.Do("click ButtonMenu", "wait 1", "screen");
        // The menu button loads the top menu in the InMenu status and plays the menu music. A
        // round can then be started again.
        Assert.Contains("scene Scene0-TopMenu  status InMenu", screen);
        Assert.Contains("music MenuMusic", screen);
        game.Do("click ButtonPlay", "wait 1", "click ButtonPlay", "wait 3");
        Assert.Equal(GameStatus.Playing, Status);
    }

    [Fact]
    public void TheEditorMovesTheViewBuildsAndSellsAndPlaysTheMap()
    {
        using var game = Start("ButtonBuy");
        // Dragging 600 pixels leftwards moves the camera target to x = 30.
        Assert.Contains("panel PanelReviewMap", game.Do("swipe 700 400 100 400", "wait 3", "screen"));
        Assert.Equal(30, TestGame.Named("CameraTarget").transform.position.x);
        game.Do("scroll 100");
        // Large scrolls hit the zoom limits: 44 zooming out and 16 zooming in.
        Assert.Equal(44, Camera.main.orthographicSize);
        game.Do("scroll -100");
        Assert.Equal(16, Camera.main.orthographicSize);
        game.Do("scroll 30", "swipe 400 400 700 400", "wait 3");

        Assert.True(Lot(2).gameObjectSignSell.activeInHierarchy);   // the empty lot is for sale
        // Before a lot is tapped, there is no Buy button to click.
        Assert.Contains("no button ButtonBuy", game.Do("click ButtonBuy"));   // the buy panel is closed until a lot is tapped
        string screen = game.Do("tap " + At(Lot(2).transform.position), "wait 1", "screen");
        Assert.Contains("panel MenuBuilding", screen);
        var prices = GameDataManager.s_Instance.GetBuildingList().Select(b => "text Price: \"" + b.price + "\"");
        // The building menu lists a price for each of the 28 buildings in the data.
        Assert.Equal(28, prices.Count(screen.Contains));
        // The last building costs more than the 500 coins available.
        Assert.Contains("Not enough coin!", game.Do("click ButtonSelect#28", "screen"));
        screen = game.Do("click ButtonOK", "click ButtonSelect#3", "click ButtonRotate#1", "wait 1", "screen");
        Assert.Contains("panel PanelBuy", screen);
        Transform demo = TestGame.Named("Bungalow").transform;
        // The preview stands on the lot, turned 90° by one rotate click.
        Assert.Equal((Lot(2).transform.position, 90), (demo.position, Mathf.RoundToInt(demo.eulerAngles.y)));
        game.Do("click ButtonBuy", "wait 1");
        // Building 3 costs 200 (500 − 200 = 300). The purchase also counts one house and saves the
        // 90° rotation.
        Assert.Equal(300, game.Coins);
        Assert.Equal(1, Achievement(AchievementID.BuildHouse));
        Assert.Equal(90, Rotation(2));

        // Tapping the built house opens the sell panel. Cancel closes it without selling.
        screen = game.Do("tap " + At(Lot(2).buildingObject.transform.position), "wait 1", "screen");
        Assert.Contains("panel PanelSell", screen);
        Assert.DoesNotContain("panel PanelSell", game.Do("click ButtonCancel", "wait 1", "screen"));

        Assert.Contains("building Bungalow(Clone)", game.Do("click ButtonPlay", "wait 3", "screen"));
        Assert.Equal(GameStatus.Playing, Status);
        game.Restart();
        // The bought house appears in play and is still there after a restart.
        Assert.Contains("building Bungalow(Clone)", game.Do("screen"));
    }

    [Fact]
    public void SellingRefundsHalfAndLeavesTheSaveAndARotationIsSaved()
    {
        using var game = Start("ButtonBuy");
        // Tapping 3 units above the building on lot 1 selects it and rotates it. Tapping empty
        // ground then closes the panel and saves the 90° rotation.
        game.Do("tap " + At(Lot(1).buildingObject.transform.position + Vector3.up * 3), "wait 1", "click ButtonRotate");
        game.Do("tap " + At(new Vector3(3, 0, -26)), "wait 1");
        Assert.Equal(90, Rotation(1));

        // A tap offset from lot 0's centre still hits its house and opens the sell panel.
        string screen = game.Do("tap " + At(Lot(0).transform.position + new Vector3(3.5f, 0, -3.5f)), "wait 1", "screen");
        Assert.Contains("panel PanelSell", screen);
        Assert.DoesNotContain("panel PanelSell", game.Do("click ButtonSell", "wait 1", "screen"));
        // Selling refunds half the house's price, giving 500 + 50 = 550. It removes the saved
        // record and the house, and shows the lot's for-sale sign again.
        Assert.Equal(550, game.Coins);
        Assert.DoesNotContain(GameDataManager.s_Instance.GetBuildingPosDataList(MapID.City), p => p.positionID == 0);
        Assert.True(Lot(0).gameObjectSignSell.activeSelf);
        Assert.Null(TestGame.Named("SmallHouse(Clone)"));
        game.Restart();
        // Selling lot 0 leaves lot 1's saved rotation in place after a restart.
        Assert.Equal(90, Rotation(1));
    }
}
