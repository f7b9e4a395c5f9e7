using UnityEngine;
using Xunit;

public class SavedProgressTests
{
    [Fact]
    public void CoinsVolumeMapsAndBuildingsComeBackAfterAQuitAndANewStart()
    {
        using var game = new TestGame();
        Assert.True(PlayerPrefs.HasKey(KeyID.AssetStatus.ToString()));   // the first launch saved the defaults
        game.Do("wait 0.1", "click ButtonClaim", "wait 1", "click ButtonSetting", "wait 0.5", "set MusicSlider 2");
        Assert.Equal(525, game.Coins);

        game.Restart();

        Assert.Equal(525, game.Coins);
        Assert.Equal(2f, (float)GameDataManager.s_Instance.GetMusic());
        string screen = game.Do("screen");
        Assert.Contains("text Coins: \"525\"", screen);
        Assert.Contains("building SmallHouse(Clone)", screen);
        Assert.True(GameDataManager.s_Instance.GetMapList()[0].isBought);
    }
}
