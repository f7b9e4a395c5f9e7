/*
 * Drives the store, rewarded video, banner and interstitial ads, Facebook share and leaderboard
 * through TestGame's text commands, checking the printed screens, the coin count and the stubs'
 * recorded state. Tests steer outcomes by setting stub fields such as Store.Paid,
 * Advertisement.NextResult and Application.internetReachability before the commands that use them.
 * Menu, Round and Over chain together: a menu with coins, a running round on the first map, then a
 * game over whose output is returned.
 */
using System.Linq;
using Facebook.Unity;
using Plugin;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class StoreShareTests
{
    /// <summary>
    /// Each test starts from its own fresh prefs file and claims the start reward, so coin checks
    /// are relative to 525.
    /// </summary>
    static TestGame Menu()
    {
        var game = new TestGame();
        game.Do("wait 0.1", "click ButtonClaim", "wait 1");   // 525 coins
        return game;
    }

    // Starts a round on the first map (tutorial done); it is in play after the countdown.
    static void Round(TestGame game)
    {
        // Without this, the first Play opens the tutorial rather than a round.
        GameDataManager.s_Instance.SaveIsTutorialCompleted();
        // The first ButtonPlay opens map choice and the second starts the first map; 4.5 seconds
        // covers the countdown.
        game.Do("click ButtonPlay", "wait 1", "click ButtonPlay", "wait 4.5");
        Assert.Equal(GameStatus.Playing, Global_Settings.s_GameStatus);
    }

    /// <summary>
    /// Calls GameOver directly with the given score. Only Host.Log lines written during that call
    /// are captured, such as "Interstitial shown", followed by the screen half a second later.
    /// </summary>
    static string Over(TestGame game, int score = 0)
    {
        string log = "";
        System.Action<string> add = line => log += line + "\n";
        Host.Log += add;
        Game_Manager.sInstance.score = score;
        Game_Manager.sInstance.GameOver();
        Host.Log -= add;
        return log + game.Do("wait 0.5", "screen");
    }

    [Fact]
    public void CoinStoreRefusesUnpaidAndAddsAPaidPack()
    {
        using var game = Menu();
        // With Store.Paid still unset, ButtonPack1 is refused.
        string s = game.Do("click ButtonStore", "wait 1", "screen", "click ButtonPack1", "screen");
        Assert.Contains("panel UI_IAPShop", s);
        Assert.Contains("text StoreCoins: \"525\"", s);
        Assert.Contains("button ButtonVideo", s);
        Assert.Contains("Purchase has Failed!", s);
        Assert.Equal(525, game.Coins);

        Store.Paid = true;
        s = game.Do("click ButtonOK", "click ButtonPack2", "screen");
        // Pack 2 adds 300: 525 + 300 = 825.
        Assert.Contains("Congratulation!\\n<size=25>You got</size>\\n<size=60><color=#FF0000FF>300<", s);
        Assert.Contains("text StoreCoins: \"825\"", s);
        Assert.Contains("banner hidden", s);
        // The purchase flag and the hidden banner must both outlast a restart.
        game.Restart();
        Assert.Equal(825, game.Coins);
        Assert.True(GameDataManager.s_Instance.GetIsBoughIAP());
        Assert.Contains("banner hidden", game.Do("screen"));
    }

    [Fact]
    public void RewardedVideoWatchedGives80()
    {
        using var game = Menu();
        string s = game.Do("click ButtonVideo", "screen");
        // Finished video: 525 + 80 = 605.
        Assert.Contains("Congratulation!\\n<size=25>Recieved</size>\\n<size=60><color=#FF0000FF>80<", s);
        Assert.Equal(605, game.Coins);
    }

    [Fact]
    public void RewardedVideoSkippedOrFailedGivesNothing()
    {
        using var game = Menu();
        // ButtonOK closes each failure dialog so the next click reaches ButtonVideo again; the
        // coins stay at 525 every time.
        foreach (var result in new[] { ShowResult.Skipped, ShowResult.Failed })
        {
            Advertisement.NextResult = result;
            string s = game.Do("click ButtonVideo", "screen", "click ButtonOK");
            Assert.Contains("Failed! Not complete!\\n Recieved\\n<size=60><color=#FF0000FF>0<", s);
            Assert.Equal(525, game.Coins);
        }
    }

    [Fact]
    public void BannerFollowsTheScreensAndEveryFifthGameOverShowsAnInterstitial()
    {
        using var game = Menu();
        Assert.Contains("banner shown", game.Do("screen"));
        Assert.Contains("banner hidden", game.Do("click ButtonInformation", "wait 1", "screen"));
        Assert.Contains("banner shown", game.Do("click ButtonBack", "wait 1", "screen"));
        Round(game);
        Assert.Contains("banner hidden", game.Do("screen"));
        Assert.Contains("banner shown", game.Do("click ButtonPause", "screen"));
        // After ButtonResume, the 4-second wait lets play resume, so the banner is hidden again.
        Assert.Contains("banner hidden", game.Do("click ButtonResume", "wait 4", "screen"));
        for (int i = 1; i <= 5; i++)
        {
            string s = Over(game);
            Assert.Contains("banner shown", s);
            // The count carries across rounds: game overs 1 to 4 show no interstitial and the
            // fifth does.
            Assert.Equal(i == 5, s.Contains("Interstitial shown"));
            game.Do("click ButtonAgain", "wait 4.5");
        }
        // Each entry is a prefix that at least one recorded analytics hit must start with.
        foreach (string hit in new[] { "screen Main Menu", "event Panel/Show panel/UI_Information/1",
                     "event GamePlay/Play/City/1", "screen Gameplay", "timing Time/" })
            Assert.Contains(GoogleAnalyticsV4.Hits, h => h.StartsWith(hit));
        Assert.Contains("Analytics: screen Gameplay", game.Log);
    }

    [Fact]
    public void NoBannerInTutorialOrEditorAndNoAdsAfterAPurchase()
    {
        using var game = Menu();
        // Without SaveIsTutorialCompleted, this Play leads into the tutorial.
        Assert.Contains("banner hidden", game.Do("click ButtonPlay", "wait 1", "click ButtonPlay", "wait 3", "screen"));
        game.Restart();
        Assert.Contains("banner hidden", game.Do("click ButtonPlay", "wait 1", "click ButtonBuy", "wait 2", "screen"));
        game.Restart();
        Store.Paid = true;
        // Buying pack 1 with payment on sets the purchase flag, which suppresses both ad kinds
        // below, even at the fifth game over.
        game.Do("click ButtonStore", "wait 1", "click ButtonPack1", "click ButtonBack", "wait 1");
        Round(game);
        for (int i = 1; i <= 5; i++)
        {
            string s = Over(game);
            Assert.Contains("banner hidden", s);
            Assert.DoesNotContain("Interstitial", s);
            game.Do("click ButtonAgain", "wait 4.5");
        }
    }

    [Fact]
    public void ShareAtGameOverLogsInCapturesAndPosts()
    {
        using var game = Menu();
        Round(game);
        Over(game);
        string s = game.Do("click ButtonShare");
        Assert.Contains("User login success", s);
        Assert.Contains("publish_actions", AccessToken.CurrentAccessToken.Permissions);
        // GameOver is hidden before the capture, so it stays out of the screenshot.
        Assert.False(TestGame.Shown("GameOver"));   // hidden for the shot
        s = game.Do("wait 0.1");
        // At 0.1 seconds the shutter is up and the camera sound plays; by 0.3 seconds it is gone
        // and the share panel holds the captured texture.
        Assert.True(TestGame.Shown("Shutter") && TestGame.Find<Manager_Sound>().CameraShoot.isPlaying);
        s = game.Do("wait 0.2", "screen");
        Assert.False(TestGame.Shown("Shutter"));
        Assert.True(TestGame.Shown("GameOver") && TestGame.Shown("SharePanel"));
        Assert.NotNull(TestGame.Find<RawImage>().texture);
        s = game.Do("click ButtonPost", "screen");
        Assert.Contains("text ShareNoticeText: \"Share image successfully\"", s);
        Assert.Equal("me/photos", Assert.Single(FB.Posts).Query);
    }

    [Fact]
    public void ShareWithoutNetworkPostsNothingAndLinkAndEditorSharesWork()
    {
        using var game = Menu();
        Application.internetReachability = NetworkReachability.NotReachable;
        // No network: an error message shows, and there is no login and no share panel.
        Assert.Contains("Please check your internet connection", game.Do("click ButtonShare", "wait 0.5", "screen"));
        Assert.False(FB.IsLoggedIn || TestGame.Shown("SharePanel"));
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // The link share reports success but adds nothing to FB.Posts, as the single post counted
        // at the end shows.
        Assert.Contains("Share image successfully", game.Do("click ButtonOK", "click ButtonShareLink", "screen"));

        game.Do("click ButtonOK", "click ButtonPlay", "wait 1", "click ButtonBuy", "wait 2", "click ButtonShare");
        Assert.False(TestGame.Shown("PanelReviewMap"));
        game.Do("wait 0.3", "click ButtonPost");
        // PanelReviewMap only comes back after the post.
        Assert.True(TestGame.Shown("PanelReviewMap"));
        Assert.Single(FB.Posts);
    }

    [Fact]
    public void EachGameOverReportsItsScoreAndTheLeaderboardShows()
    {
        using var game = Menu();
        Assert.True(GameServiceController.islogin);   // signed in at the start
        Round(game);
        Over(game, 7);
        game.Do("click ButtonAgain", "wait 4.5");
        Over(game, 3);
        // Every game over reports its own score in order, not just the best: 7, then 3.
        Assert.Equal(new long[] { 7, 3 }, Social.reportedScores.Select(r => r.value));
        Assert.Contains("Leaderboard best_score", game.Do("click ButtonLeaderboard"));
    }

    [Fact]
    public void LeaderboardSignsInFirstWhenNeeded()
    {
        using var game = Menu();
        GameServiceController.islogin = false;   // as if the start's sign-in had failed
        string s = game.Do("click ButtonLeaderboard");
        // Clicking ButtonLeaderboard signs in first when islogin is false, then opens the empty
        // board.
        Assert.True(GameServiceController.islogin);
        Assert.Contains("Leaderboard: no scores yet", s);
    }
}
