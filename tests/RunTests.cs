/*
 * Exercises a run of level 1: the countdown, lanes and swipes, touch handling, hits and healing,
 * coins that bring the diamond and the bongo, coconut shots, death and revival, pausing and
 * muting. Most tests get the GameController through Level and call ObstacleHit directly to stand
 * in for a collision. They then read the HUD labels, the GameContent statics, the prefs and the
 * log.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;
using Kind = Obstacle.ObstacleType;

public class RunTests
{
    static GameController Level(Play p, AnimalType animal = AnimalType.VULTURE)
    {
        GameContent.playerAnimal = animal;
        // The 1.2 s wait lets the level's fade-in end before the test acts.
        p.Run("load level 1", "wait 1.2");
        return One<GameController>();
    }

    /// <summary>
    /// Lanes lie 3.5 apart at -5.25, -1.75, 1.75 and 5.25, and a run starts at 1.75.
    /// </summary>
    static float Lane => Find("Tarzan").transform.localPosition.x;

    static string[] Popups => Host.SceneObjects().Where(g => g.name == "PopupText").Select(g => g.GetComponent<TextMesh>().text).ToArray();

    /// <summary>
    /// Hits in the 2 s of blinking after a hit do nothing, so stones are spaced 2.1 s apart. The
    /// loop stops at 0% or after ten hits.
    /// </summary>
    static void Die(Play p, GameController gc)
    {
        for (int i = 0; i < 10 && Text("HealthLabel") != "0%"; i++)
        {
            gc.ObstacleHit(Kind.ObstacleStone);
            p.Run("wait 2.1");
        }
    }

    [Fact]
    public void ARunCountsDownThenRidesTheChosenAnimalRoundATrackOfCoins()
    {
        using var p = new Play();
        p.Run("load TrackMenu", "wait 1.2", "tap Play", "wait 1.1");
        GameController gc = One<GameController>();
        Assert.Equal("3", Text("ReadyOverlay"));
        Assert.Equal(new[] { "200", "20", "100%", "2" }, new[] { Text("GoldLabel"), Text("DiamondLabel"), Text("HealthLabel"), Text("CoconutLabel") });
        Assert.True(gc.maxCoins > 0);
        Assert.Equal(gc.maxCoins, Host.SceneObjects().Count(g => g.name == "Coin(Clone)"));
        Assert.Equal((gc.maxCoins.ToString(), "0"), (Text("BarMax"), Text("BarCurrent")));
        // Both thresholds are fractions of the track's coins, rounded up: with 25 coins,
        // ceil(15.0) = 15 and ceil(20.0) = 20.
        Assert.Equal((Mathf.CeilToInt(gc.maxCoins * 0.6f), Mathf.CeilToInt(gc.maxCoins * 0.8f)), (gc.diamondCoins, gc.bongoCoins));
        Assert.NotNull(Find("Tarzan_animal"));
        AudioSource run = Find("Run").GetComponent<AudioSource>();
        // The vulture's run sound is RunWings, and it plays during the countdown.
        Assert.Equal("RunWings", run.clip.name);
        Assert.True(run.isPlaying);

        Vector3 start = Find("Rig").transform.position;
        p.Run("wait 1");
        Assert.Equal("2", Text("ReadyOverlay"));
        // The rig stays put while the countdown shows 3 and 2, then moves once it ends after 3 s.
        Assert.Equal(start, Find("Rig").transform.position);
        p.Run("wait 2.1");
        Assert.Null(Find("ReadyOverlay"));
        Assert.NotEqual(start, Find("Rig").transform.position);
        Assert.True(gc.cameraWobble.IsPlaying("wobble"));

        // With no swipes the animal stays at 1.75, so only coins placed there are picked up. After
        // 25 s the bar and the gold (200 plus those coins) match that count.
        int inLane = Host.SceneObjects().Count(g => g.name == "Coin(Clone)" && g.transform.localPosition.x == 1.75f);
        p.Run("wait 20");
        Assert.Contains(Host.SceneObjects(), g => g.name.EndsWith("_ghost(Clone)"));
        p.Run("wait 5");
        Assert.True(inLane > 0);
        Assert.Equal((inLane.ToString(), (200 + inLane).ToString()), (Text("BarCurrent"), Text("GoldLabel")));
    }

    [Fact]
    public void SwipesMoveOneLaneEachAndStopAtTheEdges()
    {
        using var p = new Play();
        Level(p);
        Assert.Equal(1.75f, Lane);
        // Each swipe moves one lane. A right swipe from 5.25 and a left swipe from -5.25 leave the
        // lane as it is.
        foreach (var (swipe, lane) in new[] { ("right", 5.25f), ("right", 5.25f), ("left", 1.75f), ("left", -1.75f), ("left", -5.25f), ("left", -5.25f) })
        {
            p.Run("swipe " + swipe, "wait 0.2");
            Assert.Equal(lane, Lane);
        }
    }

    [Fact]
    public void TouchesGoToTheObjectUnderTheFingerUntilLiftedOrPurged()
    {
        using var p = new Play();
        Level(p);
        Touch(TouchPhase.Began);
        // A second finger also begins. Its -300 px move leaves the lane unchanged, while finger 0,
        // moved to -300 and then -600 px, shifts one lane left.
        Touch(TouchPhase.Began, 0, 1);
        Touch(TouchPhase.Moved, -300, 1);
        p.Run("wait 0.2");
        Assert.Equal(1.75f, Lane);
        Touch(TouchPhase.Moved, -300);
        p.Run("wait 0.2");
        Touch(TouchPhase.Moved, -600);
        p.Run("wait 0.2");
        Assert.Equal(-1.75f, Lane);

        Touch(TouchPhase.Ended);
        Touch(TouchPhase.Began);
        // After Purge, finger 0's later moves change nothing, but a new swipe works again.
        One<MTouchMCamController>().Purge();
        Touch(TouchPhase.Moved, 300);
        Touch(TouchPhase.Moved, 400);
        p.Run("wait 0.2");
        Assert.Equal(-1.75f, Lane);
        p.Run("swipe right", "wait 0.2");
        Assert.Equal(1.75f, Lane);

        // A held object destroyed before its finger lifts leaves that finger free for the next swipe.
        GameObject area = Find("SwipeArea");
        (Object.Instantiate(area) as GameObject).transform.position = area.transform.position;
        // The copy keeps a swipe area in the scene for the later swipe once the original is
        // destroyed.
        Touch(TouchPhase.Began);
        Object.DestroyImmediate(area);
        Touch(TouchPhase.Ended);
        p.Run("swipe left", "wait 0.2");
        Assert.Equal(-1.75f, Lane);
    }

    [Fact]
    public void HitsHurtByStrengthWithTwoSecondsOfBlinkingAndApplesHealUpTo100()
    {
        using var p = new Play();
        GameController gc = Level(p);
        // For the vulture, a stone and a tree together take 24 points (100 to 76) and throw 8 hurt
        // particles.
        gc.ObstacleHit(Kind.ObstacleStone);
        gc.ObstacleHit(Kind.ObstacleTree);
        Assert.Equal("76%", Text("HealthLabel"));
        Assert.Equal(8, gc.hurtParticles.particleCount);
        p.Run("wait 0.3");
        Assert.False(Find("Tarzan_animal").renderer.enabled);
        // At 1.9 s the animal is still blinking and the hive does nothing. By 2.1 s it is visible
        // again and the web takes 10.
        p.Run("wait 1.6");
        gc.ObstacleHit(Kind.ObstacleHive);
        Assert.Equal("76%", Text("HealthLabel"));
        p.Run("wait 0.2");
        Assert.True(Find("Tarzan_animal").renderer.enabled);
        gc.ObstacleHit(Kind.ObstacleWeb);
        Assert.Equal("66%", Text("HealthLabel"));

        // An apple heals 15 (76 to 91) and the next one stops at 100. Each apple also adds to
        // food, 5 to 7.
        gc.ObstacleHit(Kind.ItemApple);
        Assert.Equal("91%", Text("HealthLabel"));
        gc.ObstacleHit(Kind.ItemApple);
        Assert.Equal("100%", Text("HealthLabel"));
        Assert.Equal(7, GameContent.food);
    }

    [Fact]
    public void APunchCancelsTreeHiveWebAndGhostDamageButNotStone()
    {
        using var p = new Play();
        GameController gc = Level(p, AnimalType.RHINO);
        // For the rhino, the Jump button starts a punch rather than a jump.
        p.Run("tap Jump");
        Assert.False(gc.jumpAnim.isPlaying);
        foreach (Kind kind in new[] { Kind.ObstacleTree, Kind.ObstacleHive, Kind.ObstacleWeb, Kind.Ghost })
        {
            gc.ObstacleHit(kind);
        }
        Assert.Equal("100%", Text("HealthLabel"));
        // The stone still costs 15. After 2.1 s the punch no longer covers hits, and the tree
        // costs 9 (85 to 76).
        gc.ObstacleHit(Kind.ObstacleStone);
        Assert.Equal("85%", Text("HealthLabel"));
        p.Run("wait 2.1");
        gc.ObstacleHit(Kind.ObstacleTree);
        Assert.Equal("76%", Text("HealthLabel"));
    }

    [Fact]
    public void CoinsBringTheDiamondAt60AndTheBongoAt80PercentAndAfterTheBongoAllCoinsEndTheRun()
    {
        using var p = new Play();
        GameController gc = Level(p);
        for (int i = 1; i < gc.diamondCoins; i++)
        {
            gc.ObstacleHit(Kind.ItemGold);
        }
        Assert.Null(Find("Diamond(Clone)"));
        gc.ObstacleHit(Kind.ItemGold);
        Assert.NotNull(Find("Diamond(Clone)"));
        Assert.Equal(new[] { "You can feel the\ndiamond nearby!" }, Popups.Distinct());
        for (int i = gc.diamondCoins + 1; i < gc.bongoCoins; i++)
        {
            gc.ObstacleHit(Kind.ItemGold);
        }
        Assert.Null(Find("Bongo(Clone)"));
        gc.ObstacleHit(Kind.ItemGold);
        Assert.NotNull(Find("Bongo(Clone)"));
        Assert.Contains("You can hear the\nbongo nearby!", Popups);
        Assert.Equal(gc.bongoCoins.ToString(), Text("BarCurrent"));

        // A diamond and a coconut add one each: 20 to 21 and 2 to 3.
        gc.ObstacleHit(Kind.ItemDiamond);
        gc.ObstacleHit(Kind.ItemCoconut);
        Assert.Equal(("21", "3"), (Text("DiamondLabel"), Text("CoconutLabel")));
        gc.ObstacleHit(Kind.ItemBongo);
        Assert.True(Active("WinOverlay"));
        Assert.False(Active("AllCoins"));
        Assert.Equal((gc.bongoCoins.ToString(), "+50"), (Text("WinCoins"), Text("WinBonus")));
        // Gold ends at 200, plus one per coin collected, plus 250.
        Assert.Equal(200 + gc.bongoCoins + 250, GameContent.gold);
        Assert.Equal(GameContent.gold.ToString(), Text("GoldLabel"));
        // Track 1 is saved as 2 in the first place of Levels, the value the track menu tests set
        // by hand.
        Assert.Equal(("2000000", "1000000"), (PlayerPrefs.GetString("Levels"), PlayerPrefs.GetString("Achievements")));
        Assert.Contains("[Flurry] GameEndedWithBongo", p.Log);

        // A second run of track 1 hides the bongo bar. Collecting every coin there ends the run
        // with the results and no bongo.
        gc = Level(p);
        Assert.False(Find("BarBongo").renderer.enabled);
        for (int i = 0; i < gc.maxCoins; i++)
        {
            gc.ObstacleHit(Kind.ItemGold);
        }
        Assert.Null(Find("Bongo(Clone)"));
        Assert.True(Active("EndOverlay"));
        Assert.Equal((gc.maxCoins.ToString(), "0", "100%"), (Text("EndCoins"), Text("EndDiamonds"), Text("EndHealth")));
    }

    [Fact]
    public void ACoconutShotDestroysTheFirstDestructibleObstacleInItsLane()
    {
        using var p = new Play();
        GameController gc = Level(p);
        // All obstacles under the spawn points are cleared first. Then prefab 0 goes at point 1 in
        // lanes 2 and 1, prefab 3 at point 3 and prefab 1 at point 5, both in lane 2, the lane the
        // shot travels.
        Transform[] points = gc.obstacleControl.transform.Cast<Transform>().ToArray();
        foreach (Transform t in points.SelectMany(t => t.Cast<Transform>()))
        {
            Object.DestroyImmediate(t.gameObject);
        }
        GameObject Place(int point, int lane, int prefab)
        {
            GameObject go = (GameObject)Object.Instantiate(gc.obstacleControl.obstacles[prefab]);
            go.GetComponent<Obstacle>().control = gc;
            go.transform.parent = points[point];
            go.transform.localPosition = gc.LaneOffset(lane);
            return go;
        }
        GameObject first = Place(1, 2, 0), aside = Place(1, 1, 0), stone = Place(3, 2, 3), behind = Place(5, 2, 1);

        // A shot costs one coconut (2 to 1). After 1.5 s only the nearest obstacle in the shot's
        // lane is gone.
        p.Run("tap FireAction");
        Assert.Equal((1, "1"), (GameContent.coconuts, Text("CoconutLabel")));
        p.Run("wait 1.5");
        Assert.True(first == null);
        Assert.True(aside != null && stone != null && behind != null);
        // The second shot leaves the stone and the obstacle behind it. With no coconuts left, a
        // third tap shows NotEnoughCoconuts.
        p.Run("tap FireAction", "wait 1.5");
        Assert.True(stone != null && behind != null);
        Assert.Equal(0, GameContent.coconuts);
        p.Run("tap FireAction");
        Assert.True(Active("NotEnoughCoconuts"));
    }

    [Fact]
    public void AtZeroHealthTimeStopsAndGivingUpShowsTheResults()
    {
        using var p = new Play();
        GameController gc = Level(p);
        Die(p, gc);
        // At 0% the revive offer opens with time stopped and the animal hidden.
        Assert.True(Active("ReviveOverlay"));
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Find("Tarzan_animal").renderer.enabled);

        // Giving up shows the results at 0% and restarts time. Retry reloads level 1 at full
        // health.
        p.Run("tap GiveUpAction");
        Assert.False(Active("ReviveOverlay"));
        Assert.True(Active("EndOverlay"));
        Assert.Equal("0%", Text("EndHealth"));
        Assert.Equal(1f, Time.timeScale);
        p.Run("tap RetryAction", "wait 1.1");
        Assert.Equal(("level 1", "100%"), (Application.loadedLevelName, Text("HealthLabel")));
    }

    [Fact]
    public void ReviveWithTooFewDiamondsOffersThemForGoldThenCostsFive()
    {
        using var p = new Play();
        GameController gc = Level(p);
        Die(p, gc);
        // A revive costs 5 diamonds. With 4, the offer of diamonds for gold opens, at 500 gold a
        // diamond (700 to 200).
        GameContent.diamonds = 4;
        GameContent.gold = 700;
        p.Run("tap ReviveAction");
        Assert.True(Active("GetDiamondsOverlay"));
        Assert.Equal(4, GameContent.diamonds);

        p.Run("tap DiamondForGold");
        Assert.Equal((200, 5), (GameContent.gold, GameContent.diamonds));
        Assert.Equal(("200", "5"), (Text("GoldLabel"), Text("DiamondLabel")));
        // 200 gold can't buy another diamond, and the NotEnoughGold note is gone within 1.6 s.
        p.Run("tap DiamondForGold");
        Assert.Equal((200, 5), (GameContent.gold, GameContent.diamonds));
        Assert.True(Active("NotEnoughGold"));
        p.Run("wait 1.6");
        Assert.False(Active("NotEnoughGold"));

        p.Run("tap Close");
        Assert.False(Active("GetDiamondsOverlay"));
        p.Run("tap ReviveAction");
        // The revive spends all 5 diamonds and saves 0 to the prefs. It restores full health,
        // closes the offer and restarts time.
        Assert.Equal((0, 0), (GameContent.diamonds, PlayerPrefs.GetInt("diamonds")));
        Assert.Equal("100%", Text("HealthLabel"));
        Assert.False(Active("ReviveOverlay"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PauseContinueUpgradesAndTheBackKeyInARun()
    {
        using var p = new Play();
        Level(p);
        p.Run("tap PauseAction");
        Assert.True(Active("PauseOverlay"));
        Assert.Equal(0f, Time.timeScale);
        p.Run("tap ContinueAction");
        Assert.False(Active("PauseOverlay"));
        Assert.Equal(1f, Time.timeScale);

        p.Run("tap UpgradeAction");
        Assert.True(Active("UpgradeOverlay"));
        p.Run("tap HideUpgradesAction");
        Assert.False(Active("UpgradeOverlay"));

        // Only one BackToMainMenu event is logged for the three frames.
        p.Run("back", "back", "back", "wait 1.1"); // the key held for three frames
        Assert.Equal("GameMenu", Application.loadedLevelName);
        Assert.Equal(1, p.Count("[Flurry] BackToMainMenu"));
    }

    [Fact]
    public void ALevelWithItsUIAlreadyInTheSceneStillFadesBackToTheGameMenu()
    {
        using var p = new Play();
        // The custom scene builds level 1 and gives its controller a UI instance that already
        // exists before the run starts.
        Host.AddScene("level 1 with its UI", () =>
        {
            Game.Level(1);
            One<GameController>().uiControl = (Object.Instantiate(Resources.Load("Prefabs/UI/UICam169")) as GameObject).GetComponent<UIController>();
        });
        p.Run("load level 1 with its UI", "wait 1.2", "back", "wait 1.1");
        Assert.Equal("GameMenu", Application.loadedLevelName);
    }

    [Fact]
    public void MutingSilencesAllSixSoundSources()
    {
        string[] sources = { "BGM", "Crash", "Collect", "CollectOther", "Run", "JumpSound" };
        using var p = new Play();
        // Muted before the level loads, all six sources start silent. Each MuteButton tap flips
        // all six and the Mute pref.
        GlobalOptions.muted = true;
        Level(p);
        Assert.All(sources, s => Assert.True(Find(s).GetComponent<AudioSource>().mute));
        p.Run("tap MuteButton");
        Assert.All(sources, s => Assert.False(Find(s).GetComponent<AudioSource>().mute));
        Assert.Equal(0, PlayerPrefs.GetInt("Mute"));
        p.Run("tap MuteButton");
        Assert.All(sources, s => Assert.True(Find(s).GetComponent<AudioSource>().mute));
        Assert.Equal(1, PlayerPrefs.GetInt("Mute"));
    }

    [Fact]
    public void AwardsRefreshRegisteredLabelsAndPauseARunUnlessSilent()
    {
        using var p = new Play();
        Level(p);
        GameContent.AddGoldTM(Find("GoldLabel").GetComponent<TextMesh>());
        GameContent.AddDiamondTM(Find("DiamondLabel").GetComponent<TextMesh>());
        // Type 1 adds diamonds (20 to 23), and true leaves the run going. Type 0 with false adds
        // 50 gold and pauses the run.
        GameContent.AwardSomething(1, 3, true);
        Assert.Equal((23, "23"), (GameContent.diamonds, Text("DiamondLabel")));
        Assert.False(Active("PauseOverlay"));
        GameContent.AwardSomething(0, 50, false);
        Assert.Equal((250, "250"), (GameContent.gold, Text("GoldLabel")));
        Assert.True(Active("PauseOverlay"));
        Assert.Equal(0f, Time.timeScale);

        p.Run("load GameMenu");
        // GameMenu has no GameController, yet the award still applies (250 back to 200) without
        // logging that it can't find one.
        GameContent.AwardSomething(0, -50, false);
        Assert.Equal(200, GameContent.gold);
        Assert.DoesNotContain("Cant find GC", p.Log);
    }
}
