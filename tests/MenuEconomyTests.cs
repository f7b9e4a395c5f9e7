/*
 * Tests for the menu economy: the daily coin reward, buying maps, and claiming achievement tiers.
 * Each test runs a fresh TestGame, drives it with scripted clicks and waits, and checks the screen
 * dump, the coin count and the saved data. A new game starts with 500 coins, so a single 25-coin
 * daily claim gives 525. Saved progress and purchases are written through the shared data managers
 * and survive Restart, which lets a test change saved state and then reload to see its effect.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuEconomyTests
{
    static GameDataManager Data => GameDataManager.s_Instance;

    static string NewDay(TestGame game)
    {
        // Storing yesterday's date as the last reward day makes the reward due again when the game
        // next starts, so every call opens a fresh daily panel.
        PlayerPrefs.SetString(GetDailyReward.KEY_DAY_REWARD, DateTime.Today.AddDays(-1).ToString());
        game.Restart();
        return game.Do("wait 0.1", "screen");
    }

    [Fact]
    public void DailyRewardOpensOnceADayAndClaimAddsIt()
    {
        using var game = new TestGame();
        // With no buildings owned, the reward is the base 25 coins.
        Assert.Contains("text RewardCoins: \"25\"", game.Do("wait 0.1", "screen"));
        game.Do("click ButtonClaim", "wait 1");
        Assert.Equal(525, game.Coins);
        Assert.False(TestGame.Shown("UI_DailyReward"));
        // Same day after a restart, so the panel must stay closed and no coins are added.
        game.Restart();
        Assert.DoesNotContain("panel UI_DailyReward", game.Do("wait 1", "screen"));
        Assert.Equal(525, game.Coins);
    }

    [Fact]
    public void DailyRewardCountsBuildingsOfBoughtMapsOnly()
    {
        using var game = new TestGame();
        // A building saved on an unbought map adds nothing to the next reward.
        Data.SavePosBuit(new PositionData { buildingID = (BuildingID)3 }, MapID.Harbor);   // 200 x 0.1
        Assert.Contains("text RewardCoins: \"25\"", NewDay(game));
        Data.SaveMapBuy(MapID.Harbor);
        // Once Harbor is bought, its building counts: 25 + 200 × 0.1 = 45.
        Assert.Contains("text RewardCoins: \"45\"", NewDay(game));
    }

    [Fact]
    public void MapIsBoughtAfterConfirmationThenPlayedAndEdited()
    {
        using var game = new TestGame();
        game.Do("click ButtonClaim", "wait 1", "click ButtonPlay", "wait 1");
        string list = game.Do("screen");
        // Four maps are listed. The first is already owned and shows "Edit Map". The other three
        // show their prices and grey thumbnails.
        Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<ItemMap>().Length);
        Assert.Contains("text ButtonText: \"Edit Map\"\ntext ButtonText: \"300\"\ntext ButtonText: \"800\"\ntext ButtonText: \"1500\"", list);
        Assert.All(UnityEngine.Object.FindObjectsOfType<ItemMap>().Skip(1), m => Assert.Equal(Color.grey, m.imageThumbnail.color));

        Data.SaveIsTutorialCompleted();
        // Buying needs the tutorial done, so it is marked complete first. Clicking Play on an
        // unbought map asks for confirmation and takes no coins yet.
        game.Do("click ItemMap(Clone)/ButtonPlay#1");
        Assert.True(TestGame.Shown("RequestBuy"));
        Assert.Equal(525, game.Coins);
        game.Do("click ButtonYes");
        // Confirming takes the 300 price: 525 − 300 = 225.
        Assert.Equal(225, game.Coins);

        game.Restart();
        // The purchase is still there after a restart.
        Assert.True(Data.GetMapList()[1].isBought);
        game.Do("click ButtonPlay", "wait 1", "click ItemMap(Clone)/ButtonPlay#1", "wait 2");
        Assert.Equal("Scene1-GamePlay", Host.ActiveScene);
        Assert.True(TestGame.Shown("Harbor(Clone)"));
        // Play starts the round in the countdown state. The Buy button on an owned map opens it in
        // map-view (edit) mode instead.
        Assert.Equal(GameStatus.CountDown, Global_Settings.s_GameStatus);

        game.Restart();
        game.Do("click ButtonPlay", "wait 1", "click ItemMap(Clone)/ButtonBuy#1", "wait 2");
        Assert.True(TestGame.Shown("Harbor(Clone)"));
        Assert.Equal(GameStatus.ViewMap, Global_Settings.s_GameStatus);
    }

    [Fact]
    public void MapPurchaseIsRefusedWithoutTutorialOrCoins()
    {
        using var game = new TestGame();
        game.Do("click ButtonPlay", "wait 1");
        // Before the tutorial is done, a message is shown and the confirmation dialog never opens.
        Assert.Contains("\"Please complete tutorial first\"", game.Do("click ItemMap(Clone)/ButtonPlay#1", "screen"));
        Assert.False(TestGame.Shown("RequestBuy"));
        Data.SaveIsTutorialCompleted();
        // Answering No to the confirmation must leave coins and ownership unchanged.
        game.Do("click ButtonOK", "click ItemMap(Clone)/ButtonPlay#2", "click ButtonNo");
        // Without the daily claim, 500 coins is below the 800 price, so confirming is refused. The
        // Buy button on the last map is refused the same way.
        Assert.Contains("Not enough coin!", game.Do("click ItemMap(Clone)/ButtonPlay#2", "click ButtonYes", "screen"));
        Assert.Contains("Not enough coin!", game.Do("click ButtonOK", "click ItemMap(Clone)/ButtonBuy#3", "screen"));
        Assert.Equal(500, game.Coins);
        Assert.Equal(1, Data.GetMapList().Count(m => m.isBought));
    }

    [Fact]
    public void AchievementTiersAreClaimedInTurnThenTheRowLocksAndCanBeHidden()
    {
        using var game = new TestGame();
        // RushCar is saved as 60, the value its last tier needs, not 70.
        AchievementManager.s_Instance.SaveAchievementData(AchievementID.RushCar, 70);   // kept at 60
        AchievementManager.s_Instance.SaveAchievementData(AchievementID.BuildHouse, 1);
        AchievementManager.s_Instance.SaveAchievementData(AchievementID.HighScore, 19);
        game.Restart();
        // The badge counts rows that can be claimed now: RushCar (60 ≥ 10) and Builder (1/1). High
        // score at 19/20 cannot be claimed.
        Assert.Contains("text BadgeCount: \"2\"", game.Do("wait 1", "screen"));
        string s = game.Do("click ButtonAchievement", "wait 1", "screen");
        Assert.Contains("Progress: \"60/10\"\ntext Name: \"Builder\"\ntext Progress: \"1/1\"\ntext Name: \"High score\"\ntext Progress: \"19/20\"", s);
        Assert.Contains("button ButtonReceive#3 (locked)", s);
        s = game.Do("click ButtonReceive#1", "screen");
        // The first claim pays 20 (500 → 520) and moves the RushCar target from 10 to 30.
        Assert.Contains("text NotifyCoins: \"+20\"", s);
        Assert.Contains("Progress: \"60/30\"", s);
        Assert.Equal(520, game.Coins);

        game.Do("click ButtonBack", "wait 1", "click ButtonAchievement", "wait 1");
        Assert.False(TestGame.Shown("NotifyPanel"));   // the notice has played out
        // Two more claims in a row: 520 + 50 + 100 = 670. The last claim shows +100.
        s = game.Do("click ButtonReceive#1", "click ButtonReceive#1", "screen");
        Assert.Contains("text NotifyCoins: \"+100\"", s);
        Assert.Equal(670, game.Coins);
        Assert.Contains("text BadgeCount: \"1\"", game.Do("click ButtonBack", "wait 1", "screen"));
        s = game.Do("click ButtonAchievement", "wait 1", "screen");
        Assert.Contains("Progress: \"60/60\"", s);
        // With every tier claimed, the row stays at 60/60 and its button is locked. Only Builder
        // is left for the badge.
        Assert.Contains("button ButtonReceive#1 (locked)", s);

        // The checkbox toggles hiding the finished RushCar row. Other rows stay listed, and a
        // second click shows the row again.
        Assert.DoesNotContain("Rush hour", game.Do("click Checkbox", "screen"));
        Assert.Contains("Builder", game.Do("screen"));
        Assert.Contains("Rush hour", game.Do("click Checkbox", "screen"));
    }
}
