using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests
{
    [Fact]
    public void StartMakesANewGameShowsAnAdAndOpensTheMainMenuAfterOneAndAHalfSeconds()
    {
        using var p = new Play();
        // A first launch sets a 40 fps target and keeps the screen awake. It starts with 200 gold,
        // 20 diamonds, 5 food and 2 coconuts, writes DataSaved to the prefs and shows one
        // full-screen ad.
        Assert.Equal(40, Application.targetFrameRate);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Equal((200, 20, 5, 2), (GameContent.gold, GameContent.diamonds, GameContent.food, GameContent.coconuts));
        Assert.Equal(1, PlayerPrefs.GetInt("DataSaved"));
        Assert.Equal(1, p.Count("[AdMob] full-screen ad shows"));
        // StartScene is still loaded at 1.45 s and MainMenu is loaded at 1.55 s, so the switch
        // falls between the two.
        p.Run("wait 1.45");
        Assert.Equal("StartScene", Application.loadedLevelName);
        p.Run("wait 0.1");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void ProgressSurvivesARestart()
    {
        using var p = new Play();
        // Each saved field gets a value a new game never has, so matching values after Restart can
        // only have come from the prefs file that Restart keeps.
        GameContent.gold = 1234;
        GameContent.diamonds = 7;
        GameContent.food = 9;
        GameContent.coconuts = 11;
        GameContent.levels[2] = 2;
        GameContent.hair[3] = true;
        GameContent.hairId = 3;
        GameContent.playerAnimal = AnimalType.HIPO;
        Animal hippo = GameContent.getAnimal(AnimalType.HIPO);
        hippo.state = AnimalState.Alive;
        hippo.strenght = 44;
        GameContent.Save();

        p.Restart();
        Assert.Contains("Load GameContent", p.Log);
        Assert.Equal((1234, 7, 9, 11), (GameContent.gold, GameContent.diamonds, GameContent.food, GameContent.coconuts));
        // Only levels[2] and hair[3] were written. The 1 in levels[0] and the true in hair[0] are
        // what the new game already held when it saved.
        Assert.Equal(new[] { 1, 0, 2, 0, 0, 0, 0 }, GameContent.levels);
        Assert.Equal(new[] { true, false, false, true, false }, GameContent.hair);
        Assert.Equal((3, AnimalType.HIPO), (GameContent.hairId, GameContent.playerAnimal));
        hippo = GameContent.getAnimal(AnimalType.HIPO);
        Assert.Equal((AnimalState.Alive, 44, 0.2f), (hippo.state, hippo.strenght, hippo.posY));
    }

    [Fact]
    public void PetsGoHungryForTheMinutesAwayAndOneThatStarvesDiesWithItsStatsReset()
    {
        using var p = new Play();
        // Over 70 minutes away, a hunger of 100 ends at about 30, one point a minute. LastDate has
        // no seconds, so the gap reads as 70 or 71 minutes, which gives 30 or 29.
        GameContent.getAnimal(AnimalType.VULTURE).hunger = 100;
        Animal gorilla = GameContent.getAnimal(AnimalType.GORILLA);
        gorilla.state = AnimalState.Alive;
        // A hunger of 60 is less than the 70 minutes away, so the gorilla starves. It is expected
        // dead with hunger 0, and its agility and strength reset to 30 and 10.
        gorilla.hunger = 60;
        gorilla.agility = 90;
        gorilla.strenght = 90;
        GameContent.Save();
        DateTime t = DateTime.Now.AddMinutes(-70);
        // Written as year.month.day.hour.minute with no padding, the form the restart is expected
        // to parse.
        PlayerPrefs.SetString("LastDate", t.Year + "." + t.Month + "." + t.Day + "." + t.Hour + "." + t.Minute);
        PlayerPrefs.Save();

        p.Restart();
        Assert.InRange(GameContent.getAnimal(AnimalType.VULTURE).hunger, 29, 30);
        gorilla = GameContent.getAnimal(AnimalType.GORILLA);
        Assert.Equal((AnimalState.Dead, 0, 30, 10), (gorilla.state, gorilla.hunger, gorilla.agility, gorilla.strenght));
        Animal rhino = GameContent.getAnimal(AnimalType.RHINO);
        // The rhino, never unlocked, is expected to stay Locked at 4320 hunger after the same 70
        // minutes.
        Assert.Equal((AnimalState.Locked, 4320), (rhino.state, rhino.hunger));
    }

    [Fact]
    public void MainMenuBackShowsExitSoundButtonTogglesMusicCarriesOnDecorationTurns()
    {
        using var p = new Play();
        // Waiting 1.6 s lets MainMenu, which arrives at about 1.5 s, load before back is pressed.
        p.Run("wait 1.6", "back");
        Assert.True(Active("ExitQuestion"));
        Assert.False(Active("MainTitle"));

        p.Run("tap SoundButton");
        // Each tap flips the muted flag, the SoundOff icon and the Mute pref together, so two taps
        // bring all three back to off.
        Assert.True(GlobalOptions.muted);
        Assert.True(Find("SoundOff").GetComponent<GUITexture>().enabled);
        Assert.Equal(1, PlayerPrefs.GetInt("Mute"));
        p.Run("tap SoundButton");
        Assert.False(GlobalOptions.muted);
        Assert.Equal(0, PlayerPrefs.GetInt("Mute"));
        Assert.False(Find("SoundOff").GetComponent<GUITexture>().enabled);

        float z = Find("Decoration").transform.localEulerAngles.z;
        // The decoration turns about 45 degrees a second. The range allows for frame steps.
        p.Run("wait 1");
        Assert.InRange(Find("Decoration").transform.localEulerAngles.z - z, 44, 46);

        p.Run("load GameMenu");
        // After GameMenu loads, the menu music is still playing beside the game music.
        Assert.True(Find("MenuMusic").GetComponent<AudioSource>().isPlaying);
        Assert.True(Find("GameMusic").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void GameMenuShopsExchangesMutesAndGoesBack()
    {
        using var p = new Play();
        p.Run("load GameMenu", "wait 1.2");
        Assert.Equal(new[] { "200", "20", "5", "2" }, new[] { Text("Gold"), Text("Diamonds"), Text("Apples"), Text("ShopCoconuts") });
        Assert.Contains("[GoogleIAB] queryInventory goldpack1, goldpack2", p.Log);

        // The test purchase comes back unpaid. Opening the store package fails exactly once.
        p.Run("tap diamonds3", "tap android.test.purchased");
        Assert.Contains("[GoogleIAB] purchaseProduct diamonds3: unpaid", p.Log);
        Assert.Equal(1, p.Count("can't find package"));

        // The three gold buys and one diamond sale take 1600 gold down to 600. Diamonds end where
        // they began, and food and coconuts rise by one each.
        GameContent.gold = 1600;
        p.Run("tap GoldToDiamond", "tap GoldToApple", "tap GoldToCoconut", "tap DiamondToGold");
        Assert.Equal((600, 20, 6, 3), (GameContent.gold, GameContent.diamonds, GameContent.food, GameContent.coconuts));
        Assert.Equal(new[] { "600", "6", "3", "600" }, new[] { Text("Gold"), Text("Apples"), Text("ShopCoconuts"), Text("ShopGold") });

        p.Run("tap MuteButton");
        Assert.True(Find("GameMenuMusic").GetComponent<AudioSource>().mute);

        // A held object destroyed before its finger lifts leaves the next touch of that finger working.
        Touch(TouchPhase.Began);
        // The object goes in the same frame, between the Began step and the Ended step.
        UnityEngine.Object.DestroyImmediate(Find("diamonds3"));
        Touch(TouchPhase.Ended);
        p.Run("tap GoldToDiamond");
        Assert.DoesNotContain("Exception", p.Log);

        p.Run("tap ShopBack");
        Assert.False(Active("Market"));
        p.Run("back", "back", "back"); // one frame each: the key held for three frames
        // Three frames of back start a single fade on FaderPlane, not three. MainMenu follows
        // within 1.1 s.
        Assert.Single(Find("FaderPlane").GetComponentsInChildren<iTween>());
        p.Run("wait 1.1");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void AnExchangeWithTooLittleChangesNothingAndNamesTheShortCurrency()
    {
        using var p = new Play();
        p.Run("load GameMenu", "wait 1.2");
        // 499 gold is too little for each of the three gold exchanges, and 0 diamonds can't pay
        // for DiamondToGold. Each failed tap logs the currency that was short.
        GameContent.gold = 499;
        GameContent.diamonds = 0;
        p.Run("tap GoldToDiamond", "tap GoldToApple", "tap GoldToCoconut", "tap DiamondToGold");
        Assert.Equal((499, 0, 5, 2), (GameContent.gold, GameContent.diamonds, GameContent.food, GameContent.coconuts));
        Assert.Equal(3, p.Count("Not enough gold"));
        Assert.Equal(1, p.Count("Not enough Diamond"));

        // In PlayerMenu a shortfall shows as an infobox clone rather than a log line, one per tap,
        // in tap order.
        p.Run("load PlayerMenu", "tap ExGoldToDiamond", "tap ExDiamondToGold", "tap ExGoldToApple", "tap ExGoldToCoconuts");
        Assert.Equal((499, 0, 5, 2), (GameContent.gold, GameContent.diamonds, GameContent.food, GameContent.coconuts));
        string[] notes = Host.SceneObjects().Where(g => g.name == "infobox(Clone)").Select(g => g.guiText.text).ToArray();
        Assert.Equal(new[] { "gold", "diamonds", "gold", "gold" }, notes);
    }

    [Fact]
    public void PlayerMenuKeepsTheChosenHairHidesCamerasUnderFreeGoldAndExchangesInPlace()
    {
        using var p = new Play();
        GameContent.hairId = 2;
        p.Run("load PlayerMenu", "wait 0.1");
        // With hairId 2, only Hair2 is left under Hair, and the Hair component is gone by 0.1 s.
        Assert.Equal(new[] { "Hair2" }, Find("Hair").transform.Cast<Transform>().Select(t => t.name));
        Assert.Null(Find("Hair").GetComponent<Hair>());
        // Both cameras stay off while the FreeGold offer is open. Closing it turns them on and
        // removes the offer.
        Assert.False(Active("Camera animal") || Active("Camera hairs"));

        p.Run("tap FreeGoldClose");
        Assert.True(Active("Camera animal") && Active("Camera hairs"));
        Assert.DoesNotContain("NullReferenceException", p.Log);
        Assert.Null(Find("FreeGold"));

        // From 200 gold, 20 diamonds and 2 coconuts, the gold one diamond brings exactly pays for
        // one coconut. That leaves 200, 19 and 3.
        p.Run("tap ExDiamondToGold", "tap ExGoldToCoconuts");
        Assert.Equal((200, 19, 3), (GameContent.gold, GameContent.diamonds, GameContent.coconuts));
    }

    [Fact]
    public void TrackMenuShowsBongosUnlocksTheNextTrackAndPlaysIt()
    {
        using var p = new Play();
        // levels[0] = 2 is the value a bongo win on track 1 saves (see the run tests). It shows
        // the first bongo bubble and lets track 2 be unlocked.
        GameContent.levels[0] = 2;
        p.Run("load TrackMenu", "wait 1.2");
        Assert.True(Find("BongoBubble1").renderer.enabled);
        Assert.False(Find("BongoBubble2").renderer.enabled);

        p.Run("tap RightArrow", "wait 1");
        Assert.Equal("for 2", Text("Unlock"));
        Assert.False(Find("Play").collider.enabled);
        // Unlocking costs 2 diamonds, 20 down to 18. It sets levels[1] to 1, updates the label and
        // enables Play.
        p.Run("tap Unlock");
        Assert.Equal((18, 1), (GameContent.diamonds, GameContent.levels[1]));
        Assert.Equal("18", Text("Diamonds"));
        Assert.True(Find("Play").collider.enabled);

        p.Run("tap Play", "wait 1.1");
        // The event carries the track number counted from 1 and whether its bongo was caught.
        // lastPlayedLevel keeps the same number.
        Assert.Contains("[Flurry] EventWithParams isBongoColected: haven't, TrackLevel: 2", p.Log);
        Assert.Equal(("level 2", 2), (Application.loadedLevelName, GameContent.lastPlayedLevel));
    }

    [Fact]
    public void TrackMenuWrapsBothWaysAndLocksTracksWhoseNeighbourIsUnfinished()
    {
        using var p = new Play();
        // Left from track 1 wraps to track 7 (globe animation 1-7). There, Play and Unlock are
        // both disabled and FinishPrevious is shown.
        p.Run("load TrackMenu", "wait 1.2", "tap LeftArrow");
        Animation globe = Find("Globe").animation;
        Assert.True(globe.IsPlaying("1-7"));
        Assert.True(Active("FinishPrevious"));
        Assert.False(Find("Play").collider.enabled || Find("Unlock").collider.enabled);

        p.Run("wait 1", "tap RightArrow");
        // Right from track 7 wraps back to track 1, which is playable from the start.
        Assert.True(globe.IsPlaying("7-1"));
        Assert.False(Active("FinishPrevious"));
        Assert.True(Find("Play").collider.enabled);

        p.Run("wait 1", "tap Back", "wait 1.1");
        Assert.Equal("GameMenu", Application.loadedLevelName);
    }

    [Fact]
    public void UnlockingWithTooFewDiamondsFlashesAndUnlocksNothing()
    {
        using var p = new Play();
        GameContent.levels[0] = 2;
        GameContent.diamonds = 1;
        // One diamond is short of the 2 the unlock costs. A single flash particle appears and
        // nothing else changes.
        p.Run("load TrackMenu", "wait 1.2", "tap RightArrow", "wait 1", "tap Unlock");
        Assert.Equal(1, Find("FlashDiamonds").GetComponent<ParticleSystem>().particleCount);
        Assert.Equal((1, 0), (GameContent.diamonds, GameContent.levels[1]));
        Assert.False(Find("Play").collider.enabled);
    }

    [Fact]
    public void TrackMenuSpinsOnceAfterABongoCatchAndFitsWideAndThreeToTwoScreens()
    {
        using var p = new Play();
        // After a bongo catch on track 3, the globe plays 3-4 once and the bongoCatch flag is
        // cleared.
        GameContent.bongoCatch = true;
        GameContent.lastPlayedLevel = 3;
        p.Run("load TrackMenu", "wait 0.25");
        Assert.True(Find("Globe").animation.IsPlaying("3-4"));
        Assert.False(GameContent.bongoCatch);
        // These x positions are for the default screen. Restart unsets aspectRatio, so the
        // 1080x720 (3:2) screen set next is measured again and the buttons move in.
        Assert.Equal((-1.53f, 1.49f, 1.1f, 1.29f), (Find("LeftArrow").transform.localPosition.x,
            Find("RightArrow").transform.localPosition.x, Find("Back").transform.localPosition.x, Find("Play").transform.localPosition.x));

        p.Restart();
        Host.SetScreen(1080, 720);
        p.Run("load TrackMenu");
        Assert.Equal((-1.2f, 0.88f, 1.06f), (Find("LeftArrow").transform.localPosition.x,
            Find("Back").transform.localPosition.x, Find("Play").transform.localPosition.x));
    }

    [Fact]
    public void EverySeventhCountShowsAFullScreenAd()
    {
        using var p = new Play();
        // Restart sets the counter to 1 and the launch has already shown one ad. Five TrackMenu
        // loads raise the counter to 6 with no new ad, and the sixth load shows the second ad and
        // sets it back to 1.
        for (int i = 0; i < 5; i++)
        {
            p.Run("load TrackMenu", "wait 0.1");
        }
        Assert.Equal((6, 1), (GlobalAdvert.FullScreenAdv, p.Count("[AdMob] full-screen ad shows")));
        p.Run("load TrackMenu", "wait 0.1");
        Assert.Equal((1, 2), (GlobalAdvert.FullScreenAdv, p.Count("[AdMob] full-screen ad shows")));
    }

    [Fact]
    public void ScenesFadeInAtStartAndFadeOutBeforeLoadingByNumber()
    {
        using var p = new Play();
        p.Run("load GameMenu");
        Renderer curtain = Find("FaderPlane").renderer;
        // FaderPlane covers the scene while it fades in and is hidden by 1.2 s.
        Assert.True(curtain.enabled);
        p.Run("wait 1.2");
        Assert.False(curtain.enabled);

        // The curtain is on at once. At 0.9 s it is more than 80 percent opaque and GameMenu
        // remains, and by 1.1 s scene 3, PlayerMenu, is loaded.
        One<SceneFade>().FadeOutAndLoad(3);
        Assert.True(curtain.enabled);
        p.Run("wait 0.9");
        Assert.Equal("GameMenu", Application.loadedLevelName);
        Assert.True(curtain.material.color.a > 0.8f);
        p.Run("wait 0.2");
        Assert.Equal("PlayerMenu", Application.loadedLevelName);
    }

    [Fact]
    public void BackKeyInTutorialAndBongoGoesToGameMenu()
    {
        using var p = new Play();
        foreach (string scene in new[] { "Tutorial", "Bongo" })
        {
            // In both scenes, back fades to GameMenu within 1.1 s.
            p.Run("load " + scene, "back", "wait 1.1");
            Assert.Equal("GameMenu", Application.loadedLevelName);
        }
    }
}
