/*
 * Checks that progress survives a quit: one run claims coins, sets music to 2, finishes the
 * tutorial and buys map 1, and after a restart on the same prefs file all four values are read
 * back.
 */
using UnityEngine;
using Xunit;

public class SavedProgressTests
{
    [Fact]
    public void CoinsVolumeTutorialAndABoughtMapComeBackAfterAQuitAndANewStart()
    {
        using var game = new TestGame();
        Assert.True(PlayerPrefs.HasKey(KeyID.AssetStatus.ToString()));   // the first launch saved the defaults
        GameDataManager.s_Instance.SaveIsTutorialCompleted();
        game.Do("wait 0.1", "click ButtonClaim", "wait 1", "click ButtonSetting", "wait 0.5", "set MusicSlider 2",
                "click ButtonBack", "wait 0.5", "click ButtonPlay", "wait 1", "click ItemMap(Clone)/ButtonPlay#1", "click ButtonYes");
        Assert.Equal(225, game.Coins);

        // Quits, then starts a new Player on the same prefs file with the static fields reset, so
        // the values below can only come from that file.
        game.Restart();

        Assert.Equal(2f, (float)GameDataManager.s_Instance.GetMusic());
        Assert.True(GameDataManager.s_Instance.GetIsTutorialCompleted());
        Assert.True(GameDataManager.s_Instance.GetMapList()[1].isBought);
        Assert.Contains("text Coins: \"225\"", game.Do("screen"));
    }
}
