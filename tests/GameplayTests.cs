using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 13-17 played with touches on the screen: the tutorial, the countdown, traffic, coins in play, the tank.
public class GameplayTests
{
    static Game_Manager Game => Game_Manager.sInstance;

    // A player who has done the tutorial: Play, the first map's Play, then the countdown.
    static TestGame Round(string wait = "wait 2.6")
    {
        var game = new TestGame();
        GameDataManager.s_Instance.SaveIsTutorialCompleted();
        game.Do("click ButtonPlay", "wait 1", "click ButtonPlay", wait);
        return game;
    }

    // The active vehicles the touches can pick (the tank is not one).
    static CarMovementController[] Cars() => Manager_Pool.sInstance.carActivationList
        .Where(g => g.activeInHierarchy).Select(g => g.GetComponent<CarMovementController>()).ToArray();

    static string At(Vector3 w) { Vector3 s = Camera.main.WorldToScreenPoint(w); return (int)s.x + " " + (int)s.y; }
    static string Tap(Component c) => "tap " + At(c.transform.position);
    // From the vehicle over `len` units of ground, along its way (-forward) turned by `turn` degrees.
    static string Swipe(Component c, float len, float turn = 0) => "swipe " + At(c.transform.position) + " "
        + At(c.transform.position - Quaternion.Euler(0, turn, 0) * c.transform.forward * len);

    static bool OnScreen(Component c)
    {
        Vector3 v = Camera.main.WorldToViewportPoint(c.transform.position);
        return v.x > 0.03f && v.x < 0.97f && v.y > 0.03f && v.y < 0.97f;
    }

    // Waits for a vehicle on screen, coming towards the centre from farther than `from`.
    static CarMovementController Next(TestGame game, float from = 20)
    {
        CarMovementController c;
        while ((c = Cars().FirstOrDefault(v => OnScreen(v) && v.speed > 1 && !v.isAccelerationMax
                && v.transform.position.magnitude > from && Vector3.Dot(v.transform.forward, v.transform.position) > 0)) == null)
            game.Do("wait 0.05");
        return c;
    }

    // Plays on like a player who swipes every vehicle to full speed as it comes on screen, until done.
    static void Play(TestGame game, Func<bool> done)
    {
        for (float end = Time.time + 240; !done(); game.Do("wait 0.1"))
        {
            Assert.True(Time.time < end && Global_Settings.s_GameStatus == GameStatus.Playing);
            foreach (var c in Cars())
                if (!c.isAccelerationMax && OnScreen(c) && c.transform.position.magnitude > 20) game.Do(Swipe(c, 12));
        }
    }

    [Fact]
    public void TutorialTeachesASwipeAndATapThenCountsDownToPlay()
    {
        using var game = new TestGame();
        game.Do("click ButtonPlay", "wait 1", "click ButtonPlay", "wait 5");
        var first = Cars().Single();
        Assert.Equal(GameStatus.Tutorial, Global_Settings.s_GameStatus);
        Assert.True(first.speed == 0 && first.transform.position.magnitude < 8, "stopped in the zone");
        Assert.Contains("\"Swipe your car\"", game.Do("screen"));
        Assert.Contains("\"Nice\"", game.Do(Swipe(first, 12), "wait 1", "screen"));
        Assert.Contains("\"Stop the car\"", game.Do("wait 2", "screen"));
        var next = Next(game, 0);
        while (next.transform.position.magnitude > 15) game.Do("wait 0.05");
        Assert.Contains("\"Very good\"", game.Do(Tap(next), "wait 1", "screen"));
        Assert.Equal(0, next.speed);
        Assert.InRange(Vector3.Distance(TestGame.Find<Coins_Auto>().transform.position, next.transform.position), 26, 31);
        Assert.Contains("\"Come on\"", game.Do("wait 1.5", "screen"));
        Assert.True(GameDataManager.s_Instance.GetIsTutorialCompleted());
        Assert.Contains("\"Ready\"", game.Do(Swipe(next, 12), "wait 1.5", "screen"));
        game.Do("wait 2.5");
        Assert.False(TestGame.Shown("TutorialZone") || TestGame.Shown("TutorialCaption"));
        Assert.Contains("text Countdown: \"Ready\"", game.Do("screen"));
        Assert.Contains("status Playing", game.Do("wait 2", "screen"));
    }

    [Fact]
    public void CountdownSaysReadyThenGoThenPlayStarts()
    {
        using var game = Round("wait 0.5");
        string s = game.Do("screen");
        Assert.Contains("status CountDown", s);
        Assert.Contains("text Countdown: \"Ready\"", s);
        Assert.Contains("banner shown", s);
        Assert.DoesNotContain("ButtonPause", s);
        Assert.DoesNotContain("Tutorial", s);   // done before: no tutorial
        Assert.Contains("text Countdown: \"Go !\"", game.Do("wait 1", "screen"));
        s = game.Do("wait 1.1", "screen");
        foreach (string shown in new[] { "status Playing", "panel ButtonPause", "text Score: \"0\"", "banner hidden" })
            Assert.Contains(shown, s);
        Assert.DoesNotContain("Countdown", s);
        Assert.Equal(26, Camera.main.orthographicSize, 1);   // zoomed in from 28
    }

    [Fact]
    public void TapStopsAVehicleForFourAndAHalfSecondsAndASwipeSendsOneOffForAPointAndARush()
    {
        using var game = Round();
        var first = Cars().Single();   // just in, off screen before the centre: kept, not counted
        Assert.True(Camera.main.WorldToViewportPoint(first.transform.position).y < -0.1f || Camera.main.WorldToViewportPoint(first.transform.position).x < -0.1f);
        game.Do("wait 0.5");
        Assert.True(first.isActiveAndEnabled && Game.score == 0);
        var fast = Next(game);
        game.Do(Swipe(fast, 12), "wait 1.5");
        Assert.False(fast.isActiveAndEnabled);
        Assert.Equal((1, 1), (Game.score, Game.rushs));

        var stopped = Next(game, 25);
        while (stopped.transform.position.magnitude > 14) game.Do("wait 0.05");
        float t0 = Time.time;
        game.Do(Tap(stopped), "wait 0.5");
        Assert.Equal(0, stopped.speed);
        for (; Time.time < t0 + 4; game.Do("wait 0.1"))   // holds the ones coming up behind
            foreach (var c in Cars())
                if (c.NewSpeed > 0 && Cars().Any(s => s != c && s.speed < 1 && Vector3.Dot(s.transform.forward, c.transform.forward) > 0.9f
                    && Vector3.Distance(c.transform.position, s.transform.position) < 15)) game.Do("hold " + At(c.transform.position) + " 0.2");
        Assert.Equal(0, stopped.speed);
        while (Time.time < t0 + 4.7f) game.Do("wait 0.05");
        Assert.Equal(20, stopped.speed);
        Assert.Equal(GameStatus.Playing, Global_Settings.s_GameStatus);
    }

    [Fact]
    public void SwipesCountAlongTheWayByLengthAndShortOnesStop()
    {
        using var game = Round();
        var c = Next(game);
        game.Do(Swipe(c, 12, 90), "wait 0.2");   // across its way: nothing
        Assert.Equal((20f, false), (c.NewSpeed, c.isSlow));
        game.Do(Swipe(c, 12, 80), "wait 0.2");   // long, within 85 degrees: full speed
        Assert.Equal(200, c.NewSpeed);
        c = Next(game);
        game.Do(Swipe(c, 3.5f), "wait 0.2");     // 35 x 3 over the start speed
        Assert.InRange(c.NewSpeed, 120, 130);
        c = Next(game);
        Vector2 at = Camera.main.WorldToScreenPoint(c.transform.position);
        foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Ended })   // a quick tap, down and up in two frames
        {
            Input.SetTouches(new Touch { fingerId = 0, position = at, phase = phase });
            Host.Frame();
        }
        Input.SetTouches();
        Assert.Equal(0, c.NewSpeed);
        c = Next(game);
        game.Do(Swipe(c, 2.5f), "wait 0.2");     // too short: a tap
        Assert.Equal(0, c.NewSpeed);
    }

    [Fact]
    public void CountRaisesSpeedRateAndLanesInSteps()
    {
        using var game = Round();
        var map = MapManager.s_Instance;
        map.CheckLeveUp(8);
        Assert.Equal((20.2f, 2f, 0), (map.carStartSpeed, map.spawnRate, map.spawnLevel));
        map.CheckLeveUp(11);
        map.CheckLeveUp(20);
        Assert.Equal((20.2f, 1.97f, 1), (map.carStartSpeed, map.spawnRate, map.spawnLevel));
        map.CheckLeveUp(40);
        map.CheckLeveUp(60);
        Assert.Equal(2, map.spawnLevel);   // all five lanes
        map.carStartSpeed = 30;
        map.spawnRate = 0.49f;
        map.CheckLeveUp(88);
        Assert.Equal((30f, 0.49f), (map.carStartSpeed, map.spawnRate));
    }

    [Fact]
    public void LanesOpenWithTheLevelAndBoatsKeepToTheCanal()
    {
        using var game = Round();
        var map = MapManager.s_Instance;
        var seen = new System.Collections.Generic.HashSet<(int, int, bool)>();
        Play(game, () =>
        {
            foreach (var c in Cars().Where(c => c.speed > 1 && c.transform.position.magnitude > 70))
                seen.Add((map.spawnLevel, Array.FindIndex(map.spawnPosList, l => Vector3.Distance(l.transform.position, c.transform.position) < 6),
                          (int)c.transportData.transportID > 21));
            return Game.carCount >= 60;
        });
        // Lanes 0-1, then 0-3, then the canal (4) too, which only boats take; and faster starts.
        Assert.All(seen, s => Assert.True(s.Item2 >= 0 && s.Item2 < map.spawnLevelList[s.Item1] && s.Item3 == (s.Item2 == 4)));
        Assert.Contains((2, 4, true), seen);
        Assert.True(map.carStartSpeed > 20);
    }

    [Fact]
    public void FullSpeedVehiclesDropCoinsThatOthersCollectOrThatVanish()
    {
        using var game = Round();
        Play(game, () => TestGame.Find<Coins_Auto>() != null);   // dropped by a vehicle at full speed
        Play(game, () => game.Coins > 500);
        Assert.Equal(501, game.Coins);
        Assert.Equal(Game.carCount + 3, Game.score);   // a point a vehicle so far, 3 for the coin

        var coin = Coins_Pool_Manager.s_Instance.CoinList.Skip(1).First(c => !c.activeSelf).GetComponent<Coins_Auto>();
        Coins_Pool_Manager.s_Instance.Spawn(new Vector3(20, 8, 20));   // the first free coin
        game.Do("wait 4.9");
        Assert.True(coin.isActiveAndEnabled);
        game.Do("wait 0.2");
        Assert.False(coin.isActiveAndEnabled);
    }

    [Fact]
    public void TankRollsInAtTheCountAndDestroysWhatItHits()
    {
        using var game = Round();
        var tank = Manager_Pool.sInstance.tank;
        Play(game, () => tank.activeSelf);
        Assert.InRange(Game.carCount, 40, 50);   // its multiple is set from 40 to 49
        Assert.True(Mathf.Abs(tank.transform.position.z + 3) < 0.5f && tank.transform.position.x < -40 && tank.transform.forward.x < -0.99f);   // on its lane
        int score = 0, hit = -1;
        var explosion = Manager_Pool.sInstance.listItem[0].objectList;
        Action<float> watch = dt => { if (hit < 0 && explosion.Any(g => g.activeSelf)) hit = Game.score - score; score = Game.score; };
        Host.PhysicsStep += watch;
        try { Play(game, () => hit >= 0); }
        finally { Host.PhysicsStep -= watch; }
        Assert.Equal(1, hit);   // the hit vehicle's point, in the step it blew up
        Assert.True(tank.activeSelf && Global_Settings.s_GameStatus == GameStatus.Playing);   // the tank did not crash
        Assert.All(Manager_Pool.sInstance.carActivationList, g => Assert.True(g.activeSelf));   // the hit one is gone from the road
    }
}
