/*
 * Registers layer names, the screen size, named assets and scene builders with Host in Setup, then
 * builds a scene's objects when the builder registered under its name runs. Setup must run before
 * any level is built, because Level reads the items, obstacles, bongo, bullet and popup objects
 * that Setup stores in static fields. Scene methods are built from small helpers that stack
 * components: Obj, then Mesh, then Thing, then Button. Each helper returns a component that the
 * scene code assigns into script fields, in place of inspector wiring. BuildUI and the animal and
 * ghost models run inside lambdas handed to Host.Asset, as does the body of each Piece.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Unity player's part: layers, screen, blank placeholder assets and every scene, built in code
/// and wired as the inspector would wire them. Tests call Host.Reset() first.
/// </summary>
public static class Game
{
    /// <summary>
    /// UILayer is the layer given to every object of the UI prefab and the only layer in its touch
    /// masks. PlayerLayer marks the player body in Level.
    /// </summary>
    const int UILayer = 5, PlayerLayer = 8;

    /// <summary>
    /// Setup fills these once, and Level hands the same array instances to every level's Obstacles,
    /// so all levels share them.
    /// </summary>
    static GameObject[] items, obstacles;
    /// <summary>
    /// These single assets are created by Setup and assigned into GameController fields by Level,
    /// so a level built before Setup would receive nulls.
    /// </summary>
    static GameObject bongo, bullet, popup;

    public static void Setup()
    {
        Host.SetLayer(0, "Default");
        Host.SetLayer(UILayer, "UI");
        Host.SetLayer(PlayerLayer, "Player");
        Host.SetLayer(9, "Projectiles");
        // The screen is fixed at 1280 by 720 pixels before any scene is built.
        Host.SetScreen(1280, 720);

        // Each animal gets three assets: a plain model, a _tarzan variant with a rider mesh, and a
        // _ghost variant with a hit box. For "rhino" the paths are Prefabs/Animals/rhino,
        // rhino_tarzan and rhino_ghost. Since C# 5 a foreach variable is fresh on each pass, so
        // each lambda captures its own animal name.
        foreach (string a in new[] { "vulture", "armadilo", "rhino", "hipo", "gorilla" })
        {
            Host.AddAsset("Prefabs/Animals/" + a, Host.Asset(() => AnimalModel(a, false)));
            Host.AddAsset("Prefabs/Animals/" + a + "_tarzan", Host.Asset(() => AnimalModel(a + "_tarzan", true)));
            Host.AddAsset("Prefabs/Animals/" + a + "_ghost", Host.Asset(() => GhostModel(a + "_ghost")));
        }
        // All three aspect-ratio paths share the BuildUI factory, and nothing here differs between
        // them.
        foreach (string ui in new[] { "UICam43", "UICam32", "UICam169" })
        {
            Host.AddAsset("Prefabs/UI/" + ui, Host.Asset(BuildUI));
        }
        // The infobox sits at (0.5, 0.5), the middle of the viewport space that GUIText positions
        // use.
        Host.AddAsset("Prefabs/infobox", Host.Asset(() => Obj("infobox", null, 0.5f, 0.5f, 0).AddComponent<GUIText>().gameObject));
        Host.AddAsset("Materials/Game/TarzanNight", Host.Asset(() => new Material("TarzanNight")));

        // Items use scale 1 and obstacles scale 2. Every piece is destructible except Stone, whose
        // trailing false reaches Obstacle.destructible.
        items = new[]
        {
            Piece<Item>("Coin", Obstacle.ObstacleType.ItemGold, 1),
            Piece<Item>("Coconut", Obstacle.ObstacleType.ItemCoconut, 1),
            Piece<Item>("Apple", Obstacle.ObstacleType.ItemApple, 1),
            Piece<Item>("Diamond", Obstacle.ObstacleType.ItemDiamond, 1),
        };
        obstacles = new[]
        {
            Piece<Obstacle>("Tree", Obstacle.ObstacleType.ObstacleTree, 2),
            Piece<Obstacle>("Hive", Obstacle.ObstacleType.ObstacleHive, 2),
            Piece<Obstacle>("Web", Obstacle.ObstacleType.ObstacleWeb, 2),
            Piece<Obstacle>("Stone", Obstacle.ObstacleType.ObstacleStone, 2, false),
        };
        // Bongo is built like an item but is kept out of the items array, and Level passes it
        // separately as GameController.bongo.
        bongo = Piece<Item>("Bongo", Obstacle.ObstacleType.ItemBongo, 1);
        // The bullet is a scale-1 Thing, so it already has a mesh and a collider, and then gets a
        // Rigidbody and the Bullet script.
        bullet = Host.Asset(() =>
        {
            GameObject go = Thing("CoconutBullet", null, 0, 0, 0, 1);
            go.AddComponent<Rigidbody>();
            go.AddComponent<Bullet>();
            return go;
        });
        popup = Host.Asset(() =>
        {
            GameObject go = Obj("Popup", null, 0, 0, 0);
            // The second text is offset by (0.05, -0.05), so it sits down and to the right of the
            // first as a shadow. The tms array lists the text first and the shadow second.
            go.AddComponent<PopupMessage>().tms = new[] { Text("PopupText", go.transform, 0, 0, ""), Text("PopupShadow", go.transform, 0.05f, -0.05f, "") };
            return go;
        });

        // StartScene holds only its own script on a single object.
        Host.AddScene("StartScene", () => Obj("StartScene", null, 0, 0, 0).AddComponent<StartScene>());
        Host.AddScene("MainMenu", MainMenu);
        Host.AddScene("GameMenu", GameMenu);
        Host.AddScene("PlayerMenu", PlayerMenu);
        Host.AddScene("TrackMenu", TrackMenu);
        Host.AddScene("Tutorial", Tutorial);
        Host.AddScene("Bongo", Bongo);
        // Levels are registered as "level 1" up to "level " + levelsCount, inclusive. A for-loop
        // variable is one variable shared across all passes, so capturing n directly would make
        // every scene build level levelsCount + 1; the copy into level gives each lambda its own
        // number.
        for (int n = 1; n <= GameContent.levelsCount; n++)
        {
            int level = n;
            Host.AddScene("level " + n, () => Level(level));
        }
    }

    // ---- scenes ---------------------------------------------------------------------------

    static void MainMenu()
    {
        MenuCamera("Main Camera", 0);
        MMController mm = Obj("MMController", null, 0, 0, 0).AddComponent<MMController>();
        GameObject main = Obj("Main", null, 0, 0, 0);
        Text("MainTitle", main.transform, 0, 3, "Main menu");
        // The Exit panel starts inactive. MMController receives both panels in the order main,
        // then exit.
        GameObject exit = Obj("Exit", null, 0, 0, 0);
        Text("ExitQuestion", exit.transform, 0, 0, "Exit the game?");
        exit.SetActive(false);
        mm.panels = new[] { main, exit };
        // The back key's action string is "exit", and it is wired to this scene's MMController.
        Back("exit").MMcontrol = mm;

        // Music gets two child AudioSources, each with a clip named after its object.
        Music music = Obj("Music", null, 0, 0, 0).AddComponent<Music>();
        music.game = Audio("GameMusic", music.transform);
        music.menu = Audio("MenuMusic", music.transform);

        GameObject sound = Gui("SoundButton", null, 0.93f, 0.9f, 0.08f, 0.12f);
        // The SoundOff child gets the same viewport point as its parent, and its GUITexture
        // becomes SoundButton.tex. Its scale is local, so the parent's scale multiplies it.
        sound.AddComponent<SoundButton>().tex = Gui("SoundOff", sound.transform, 0.93f, 0.9f, 0.08f, 0.12f).GetComponent<GUITexture>();

        Mesh("Decoration", null, 6, -3, 0).AddComponent<RotateForever>();
    }

    static void GameMenu()
    {
        Camera cam = MenuCamera("Main Camera", 0);
        // A layerMask of -1 has every bit set, so the multi-touch controller considers all layers.
        MTouchSCamController touch = cam.gameObject.AddComponent<MTouchSCamController>();
        touch.mainCam = cam;
        touch.layerMask = -1;
        GameObject gmo = Obj("GameMenuController", null, 0, 0, 0);
        GameMenuController gm = gmo.AddComponent<GameMenuController>();
        // The fader goes on the controller object and uses this scene's camera.
        Fader(gmo, cam);
        // The four currency labels run along y 4.5, three units apart, starting at x -6.
        gm.goldTM = Text("Gold", gmo.transform, -6, 4.5f, "0");
        gm.diamondTM = Text("Diamonds", gmo.transform, -3, 4.5f, "0");
        gm.appleTM = Text("Apples", gmo.transform, 0, 4.5f, "0");
        gm.coconutTM = Text("Coconuts", gmo.transform, 3, 4.5f, "0");
        Back("back").control = gm;

        GameObject market = Obj("Market", null, 0, 0, 0);
        Transform m = market.transform;
        ShopController shop = market.AddComponent<ShopController>();
        shop.goldTM = Text("ShopGold", m, -6, 3.5f, "0");
        shop.diamondTM = Text("ShopDiamonds", m, -3, 3.5f, "0");
        shop.appleTM = Text("ShopApples", m, 0, 3.5f, "0");
        shop.cocountTM = Text("ShopCoconuts", m, 3, 3.5f, "0");
        // Eleven packs are laid out five to a row: x = -6 + 3 * (i % 5), y = 2 - 2 * (i / 5).
        // Index 7 (diamonds3) lands at (0, 0), and index 10 starts a third row at (-6, -2).
        string[] packs = { "goldpack1", "goldpack2", "goldpack3", "goldpack4", "goldpack5",
            "diamonds1", "diamonds2", "diamonds3", "diamonds4", "diamonds5", "android.test.purchased" };
        for (int i = 0; i < packs.Length; i++)
        {
            Button<Purches>(packs[i], m, -6 + 3 * (i % 5), 2 - 2 * (i / 5), 1).pack = packs[i];
        }
        // Each row is a button name, a source and a destination. The four buttons sit at y -2, at
        // x -3, 0, 3 and 6.
        string[,] changes = { { "GoldToDiamond", "gold", "diamond" }, { "GoldToApple", "gold", "apple" },
            { "GoldToCoconut", "gold", "cocount" }, { "DiamondToGold", "diamond", "gold" } };
        for (int i = 0; i < 4; i++)
        {
            Change c = Button<Change>(changes[i, 0], m, -3 + 3 * i, -2, 1);
            c.source = changes[i, 1];
            c.destiny = changes[i, 2];
            c.Shop = shop;
            c.control = gm;
        }
        // ShopBack holds the Market object itself.
        Button<ShopBackButton>("ShopBack", m, 8.5f, 3.5f, 1).market = market;

        Mute(null, -8.5f, -4, 1);
        Audio("GameMenuMusic", null);

        // The offer is a GUIText at viewport (0.5, 0.3), with a close texture as its child.
        GameObject offer = Obj("FreeGoldOffer", null, 0.5f, 0.3f, 0);
        offer.AddComponent<GUIText>().text = "Free gold";
        Gui("FreeGoldOfferClose", offer.transform, 0.9f, 0.3f, 0.05f, 0.08f).AddComponent<FreeGoldExit>();
    }

    static void PlayerMenu()
    {
        // The two cameras stand 20 units apart on x, one named for the animal and one for hairs.
        MenuCamera("Camera animal", 0);
        MenuCamera("Camera hairs", 20);

        GameObject hair = Obj("Hair", null, 0, 0, 0);
        // Five hair renderers, all children of Hair at local (0, 1, 0), are stored in Hair.hairs
        // in creation order.
        SkinnedMeshRenderer[] hairs = new SkinnedMeshRenderer[5];
        for (int i = 0; i < 5; i++)
        {
            hairs[i] = Obj("Hair" + i, hair.transform, 0, 1, 0).AddComponent<SkinnedMeshRenderer>();
        }
        hair.AddComponent<Hair>().hairs = hairs;

        GameObject freeGold = Gui("FreeGold", null, 0.5f, 0.6f, 0.6f, 0.5f);
        freeGold.AddComponent<GUIText>().text = "Free gold";
        GameObject close = Gui("FreeGoldClose", freeGold.transform, 0.77f, 0.8f, 0.05f, 0.08f);
        close.AddComponent<FreeGoldExit>();
        // FreeGold keeps the close button's GUITexture as its exit.
        freeGold.AddComponent<FreeGold>().exit = close.GetComponent<GUITexture>();

        // The types and names arrays are parallel and read with the same index. Each button steps
        // 0.2 across the viewport, so they sit at x 0.2, 0.4, 0.6 and 0.8.
        Exchange[] types = { Exchange.GOLDTODIAMOND, Exchange.DIAMONDTOGOLD, Exchange.GOLDTOAPPLE, Exchange.GOLDTOCOCONUTS };
        string[] names = { "ExGoldToDiamond", "ExDiamondToGold", "ExGoldToApple", "ExGoldToCoconuts" };
        for (int i = 0; i < 4; i++)
        {
            InsideExchange ex = Gui(names[i], null, 0.2f + 0.2f * i, 0.12f, 0.15f, 0.1f).AddComponent<InsideExchange>();
            ex.type = types[i];
            // DIAMONDTOGOLD gets count1 1 and count2 500, and the other three exchanges get 500
            // and 1.
            ex.count1 = types[i] == Exchange.DIAMONDTOGOLD ? 1 : 500;
            ex.count2 = types[i] == Exchange.DIAMONDTOGOLD ? 500 : 1;
        }

    }

    static void TrackMenu()
    {
        Camera cam = MenuCamera("Main Camera", 0);
        Touches(cam);
        GameObject tco = Obj("TrackController", null, 0, 0, 0);
        TrackController tc = tco.AddComponent<TrackController>();
        Fader(tco, cam);
        tco.AddComponent<AudioSource>().clip = new AudioClip("TrackMenuMusic");
        tc.goldTM = Text("Gold", tco.transform, -6, 4.5f, "0");
        tc.diamondTM = Text("Diamonds", tco.transform, -3, 4.5f, "0");
        tc.appleTM = Text("Apples", tco.transform, 0, 4.5f, "0");
        tc.coconutTM = Text("Coconuts", tco.transform, 3, 4.5f, "0");

        // Each level adds two clips, one in each direction between it and the next level, wrapping
        // from the last level back to 1. With levelsCount 3: a=1 adds 1-2 and 2-1, a=2 adds 2-3
        // and 3-2, and a=3 adds 3-1 and 1-3.
        List<AnimationClip> moves = new List<AnimationClip>();
        for (int a = 1; a <= GameContent.levelsCount; a++)
        {
            int b = a % GameContent.levelsCount + 1;
            moves.Add(Clip(a + "-" + b, 1));
            moves.Add(Clip(b + "-" + a, 1));
        }
        GameObject globe = Mesh("Globe", null, 0, 0, 5);
        globe.transform.localScale = new Vector3(3, 3, 3);
        // The globe's Animation holds every move clip, and its default clip is the first one
        // added.
        tc.moveAnim = Anim(globe, moves.ToArray());
        // There is one bubble per level, with index 0 for level 1, and every bubble starts with
        // its renderer off.
        tc.bongoRenderers = new Renderer[GameContent.levelsCount];
        for (int i = 0; i < GameContent.levelsCount; i++)
        {
            // Each bubble sits half a unit above the globe's centre in local space, which the 3x
            // globe scale turns into 1.5 world units.
            tc.bongoRenderers[i] = Mesh("BongoBubble" + (i + 1), globe.transform, 0, 0.5f, 0).renderer;
            tc.bongoRenderers[i].enabled = false;
        }
        tc.zoomAnim = Anim(cam.gameObject, Clip("zoomout", 0.5f), Clip("zoomin", 0.5f));
        // The flashes sit just under the Gold and Diamonds labels, at x -6 and -3.
        tc.insufficientFlashes = new[]
        {
            Obj("FlashGold", null, -6, 4, 0).AddComponent<ParticleSystem>(),
            Obj("FlashDiamonds", null, -3, 4, 0).AddComponent<ParticleSystem>(),
        };

        // Buttons sit under a scaled parent, so the local x values TrackController sets for 16:9
        // and 3:2 land on screen.
        Transform buttons = Obj("Buttons", null, 0, 0, 0).transform;
        // At scale 4 the arrows' local x of ±1.2 lands at world ±4.8, and Unlock's local y of -0.9
        // lands at world -3.6.
        buttons.localScale = new Vector3(4, 4, 4);
        TrackUnlockButton unlock = Button<TrackUnlockButton>("Unlock", buttons, 0, -0.9f, 0.25f);
        // The "for 2" label is on the unlock button object itself, next to its collider and
        // renderer.
        unlock.gameObject.AddComponent<TextMesh>().text = "for 2";
        unlock.control = tc;
        unlock.icon = Mesh("UnlockIcon", unlock.transform, -0.3f, 0, 0).renderer;
        unlock.unlockTitle = Mesh("UnlockTitle", unlock.transform, 0, 0.3f, 0).renderer;
        unlock.frame = Mesh("UnlockFrame", unlock.transform, 0, 0, 0.1f).renderer;
        unlock.locked = Mesh("Locked", unlock.transform, 0.3f, 0, 0).renderer;
        tc.unlockButton = unlock;
        // Play and Back are TrackMenuButtons that name a method on the controller by string.
        tc.playButton = TrackButton("Play", buttons, 0.9f, -0.6f, tc, "PlayAction").gameObject;
        tc.backButton = TrackButton("Back", buttons, 0.8f, 0.9f, tc, "BackAction").transform;
        TrackCycleButton left = Button<TrackCycleButton>("LeftArrow", buttons, -1.2f, 0, 0.25f);
        left.control = tc;
        left.forward = false;
        TrackCycleButton right = Button<TrackCycleButton>("RightArrow", buttons, 1.2f, 0, 0.25f);
        right.control = tc;
        right.forward = true;
        tc.leftArrow = left.transform;
        tc.rightArrow = right.transform;
        // This text is not under Buttons, so its y of -4.8 is not scaled.
        tc.finishPrevious = Text("FinishPrevious", null, 0, -4.8f, "Finish the previous track first").gameObject;
        // The back key's action string is "Track", and it is wired to the TrackController.
        Back("Track").TrackControl = tc;
    }

    static void Tutorial()
    {
        TutorialGameController tut = Menu<TutorialGameController>("Tutorial");
        Movie movie = Obj("Movie", null, 0, 0, 0).AddComponent<Movie>();
        movie.intro_mp3 = Audio("Intro", movie.transform);
        movie.outro_mp3 = Audio("Outro", movie.transform);
        Back("GameMenu").tutcontrol = tut;
    }

    static void Bongo()
    {
        Back("Bongo").BongoControl = Menu<BongoMenu>("Bongo");
    }

    // A camera, the scene's script with its SceneFade, and a title.
    static T Menu<T>(string title) where T : MonoBehaviour
    {
        Camera cam = MenuCamera("Main Camera", 0);
        GameObject go = Obj(typeof(T).Name, null, 0, 0, 0);
        T script = go.AddComponent<T>();
        Fader(go, cam);
        Text(title + "Title", null, 0, 3, title);
        return script;
    }

    public static void Level(int n)
    {
        // The track: points named "000".."023" so that sorting by name gives running order.
        Transform track = Obj("Track", null, 0, 0, 0).transform;
        // This makes 24 points, one every 15 degrees, on a circle of radius 40 in the XZ plane,
        // starting at (40, 0, 0). Point 6 lies at (0, 0, 40). Three-digit names keep "010" sorting
        // after "009".
        for (int i = 0; i < 24; i++)
        {
            float a = i * 2 * Mathf.PI / 24;
            Obj(i.ToString("000"), track, 40 * Mathf.Cos(a), 0, 40 * Mathf.Sin(a));
        }

        GameObject gco = Obj("GameController", null, 0, 0, 0);
        GameController gc = gco.AddComponent<GameController>();
        // ExitAndLevel receives the controller through its contol field.
        gco.AddComponent<ExitAndLevel>().contol = gc;

        // Obstacles receives the track root, the item and obstacle arrays shared from Setup, and
        // the controller.
        Obstacles obs = Obj("Obstacles", null, 0, 0, 0).AddComponent<Obstacles>();
        obs.spline = track.gameObject;
        obs.items = items;
        obs.obstacles = obstacles;
        obs.control = gc;

        // The rig carries the interpolator and the spline controller. Tarzan and the camera are
        // its children, so both move with the rig's transform.
        GameObject rig = Obj("Rig", null, 0, 0, 0);
        SplineInterpolator interp = rig.AddComponent<SplineInterpolator>();
        SplineController spline = rig.AddComponent<SplineController>();
        spline.splineRoot = track.gameObject;

        // Tarzan sits 1.75 units along the rig's local x.
        Transform tarzan = Obj("Tarzan", rig.transform, 1.75f, 0, 0).transform;
        GameObject body = Obj("Body", tarzan, 0, 0, 0);
        // Only Body is on PlayerLayer. Its collider and Rigidbody, at scale 2 by 3 by 2, are the
        // player's physical shape.
        body.layer = PlayerLayer;
        body.transform.localScale = new Vector3(2, 3, 2);
        body.AddComponent<Collider>();
        body.AddComponent<Rigidbody>();
        // Model is a child of Jump, so whatever the jump animation moves on Jump carries Model,
        // but not Body, Shadow or the hurt particles.
        GameObject jump = Obj("Jump", tarzan, 0, 0, 0);
        gc.jumpAnim = Anim(jump, Clip("jump", 0.8f));
        gc.model = Obj("Model", jump.transform, 0, 0, 0).AddComponent<TarzanModel>();
        gc.shadow = Mesh("Shadow", tarzan, 0, -0.6f, -1.1f).transform;
        gc.hurtParticles = Obj("HurtParticles", tarzan, 0, 1, 0).AddComponent<ParticleSystem>();

        // The camera sits 6 units up and 14 behind the rig, pitched down 15 degrees.
        GameObject camera = Obj("Camera", rig.transform, 0, 6, -14);
        camera.transform.localEulerAngles = new Vector3(15, 0, 0);
        camera.AddComponent<Camera>();
        gc.cameraWobble = Anim(camera, Clip("wobble", 1, true));

        Transform so = Obj("SoundController", null, 0, 0, 0).transform;
        SoundController sound = so.gameObject.AddComponent<SoundController>();
        sound.BGM = Audio("BGM", so);
        sound.crash = Audio("Crash", so);
        sound.collect = Audio("Collect", so);
        sound.collectOther = Audio("CollectOther", so);
        sound.run = Audio("Run", so);
        sound.jump = Audio("JumpSound", so);
        // The three extra run clips are kept in this order: wings, gorilla, hooves.
        sound.animalClips = new[] { new AudioClip("RunWings"), new AudioClip("RunGorilla"), new AudioClip("RunHooves") };

        gc.tarzan = tarzan;
        gc.obstacleControl = obs;
        gc.soundControl = sound;
        gc.coconutBullet = bullet;
        gc.spline = spline;
        gc.interp = interp;
        gc.bongo = bongo;
        gc.popupPrefab = popup;
        // Odd-numbered levels are night levels: levels 1 and 3 get true, level 2 gets false.
        gc.isNight = n % 2 == 1;
    }

    // The level's UI prefab ("Prefabs/UI/UICam43|32|169"): an orthographic camera far above the
    // track, the HUD at z 5, overlays nearer the camera, the swipe area behind everything.
    static GameObject BuildUI()
    {
        // At y 500 the UI root sits far above the track, whose points all lie at y 0.
        GameObject root = Obj("UI", null, 0, 500, 0);
        Transform ui = root.transform;
        UIController c = root.AddComponent<UIController>();
        Camera cam = root.AddComponent<Camera>();
        cam.orthographic = true;
        c.fader = Fader(root, cam);
        MTouchMCamController touch = root.AddComponent<MTouchMCamController>();
        // One camera serves as both main and UI camera, and both masks are 1 << 5 = 32, which
        // selects the UI layer only.
        touch.mainCam = touch.uiCam = cam;
        touch.layerMask = touch.uiLayerMask = 1 << UILayer;
        c.touchControl = touch;

        // The swipe area is an 18 by 10 collider, 0.1 thick, so a ray reaches it only where no
        // nearer collider is hit first.
        GameObject swipe = Obj("SwipeArea", ui, 0, 0, 9);
        swipe.transform.localScale = new Vector3(18, 10, 0.1f);
        swipe.AddComponent<Collider>();
        swipe.AddComponent<SwipeArea>();

        // The HUD labels sit on the left along y 4.3. The action buttons sit on the right at x
        // 7.8, from Pause at the top down to Jump at y -3.8.
        Transform hud = Obj("HUD", ui, 0, 0, 5).transform;
        c.goldTM = Text("GoldLabel", hud, -7.5f, 4.3f, "0");
        c.diamondTM = Text("DiamondLabel", hud, -5, 4.3f, "0");
        c.healthTM = Text("HealthLabel", hud, -2.5f, 4.3f, "100%");
        c.coconutTM = Text("CoconutLabel", hud, 0, 4.3f, "0");
        Mute(hud, 3.5f, 4.2f, 1.2f);
        // A UIButton's object name is also the method name it calls.
        UIButton("UpgradeAction", hud, 5.5f, 4.2f);
        UIButton("PauseAction", hud, 7.8f, 4.2f);
        UIButton("FireAction", hud, 7.8f, -1.5f);
        UIButton("Jump", hud, 7.8f, -3.8f);

        // The bar runs from local y -3 to 3 at x -8. The player marker starts level with BarStart
        // at x -0.3, on the opposite side from the diamond and bongo markers at x 0.3.
        ProgressBar bar = Obj("ProgressBar", hud, -8, 0, 0).AddComponent<ProgressBar>();
        Transform pb = bar.transform;
        bar.startPoint = Obj("BarStart", pb, 0, -3, 0).transform;
        bar.endPoint = Obj("BarEnd", pb, 0, 3, 0).transform;
        bar.diamond = Mesh("BarDiamond", pb, 0.3f, 0, 0).transform;
        bar.bongo = Mesh("BarBongo", pb, 0.3f, 0, 0).transform;
        bar.player = Mesh("BarPlayer", pb, -0.3f, -3, 0).transform;
        bar.max = Text("BarMax", pb, 0.5f, 3.3f, "0");
        bar.current = Text("BarCurrent", pb, 0.5f, -3.3f, "0");
        bar.particles = Obj("BarParticles", pb, 0, 0, 0).AddComponent<ParticleSystem>();
        c.progressBar = bar;

        // The ready overlay starts showing "3", and its script is given the same TextMesh.
        TextMesh ready = Text("ReadyOverlay", hud, 0, 0, "3");
        c.readyOverlay = ready.gameObject.AddComponent<ReadyOverlay>();
        c.readyOverlay.tm = ready;
        c.insufficientCoconuts = Notice("NotEnoughCoconuts", hud, "Not enough coconuts");
        c.insufficientGold = Notice("NotEnoughGold", hud, "Not enough gold");

        // Overlays at z 3 lie between the HUD at z 5 and the camera, and GetDiamonds at z 2 is
        // nearer still.
        Transform pause = Obj("PauseOverlay", ui, 0, 0, 3).transform;
        Text("PauseTitle", pause, 0, 2.5f, "Paused");
        UIButton("ContinueAction", pause, 0, 1);
        UIButton("BackToMainAction", pause, 0, -1);
        c.pauseOverlay = pause.gameObject;

        Transform revive = Obj("ReviveOverlay", ui, 0, 0, 3).transform;
        Text("ReviveTitle", revive, 0, 1.5f, "Revive for 5 diamonds?");
        // Two-choice overlays place their buttons at x -2 and 2.
        UIButton("ReviveAction", revive, -2, -1);
        UIButton("GiveUpAction", revive, 2, -1);
        c.reviveOverlay = revive.gameObject;

        // The end and win overlays carry scripts that hold their text fields. Pause, revive and
        // upgrade are plain objects referenced by UIController.
        EndOverlay end = Obj("EndOverlay", ui, 0, 0, 3).AddComponent<EndOverlay>();
        end.coinsTM = Text("EndCoins", end.transform, 0, 3, "0");
        end.diamondsTM = Text("EndDiamonds", end.transform, 0, 2, "0");
        end.healthTM = Text("EndHealth", end.transform, 0, 1, "0%");
        end.timeTM = Text("EndTime", end.transform, 0, 0, "0:00");
        UIButton("RetryAction", end.transform, -3, -2);
        UIButton("AnotherTrackAction", end.transform, 0, -2);
        UIButton("BackToMainAction", end.transform, 3, -2);
        c.endOverlay = end;

        WinOverlay win = Obj("WinOverlay", ui, 0, 0, 3).AddComponent<WinOverlay>();
        win.coinsTM = Text("WinCoins", win.transform, 0, 3, "0");
        win.bonusTM = Text("WinBonus", win.transform, 0, 2, "+0");
        win.allCoins = Text("AllCoins", win.transform, 0, 1, "All coins collected!").gameObject;
        UIButton("AnotherTrackAllowAction", win.transform, -2, -2);
        UIButton("BackToMainAction", win.transform, 2, -2);
        c.winOverlay = win;

        Transform upgrade = Obj("UpgradeOverlay", ui, 0, 0, 3).transform;
        Text("UpgradeTitle", upgrade, 0, 2, "Upgrades");
        UIButton("HideUpgradesAction", upgrade, 0, -2);
        c.upgradeOverlay = upgrade.gameObject;

        // GetDiamondsOverlay holds the UIController, and each of its two buttons holds the overlay
        // plus a method name.
        GetDiamondsOverlay get = Obj("GetDiamondsOverlay", ui, 0, 0, 2).AddComponent<GetDiamondsOverlay>();
        get.control = c;
        Text("GetDiamondsTitle", get.transform, 0, 1.5f, "500 gold for a diamond");
        DiamondsButton("DiamondForGold", get, -2);
        DiamondsButton("Close", get, 2);
        c.getDiamondsOverlay = get.gameObject;

        // This layer pass runs only after the whole tree exists. The true argument also reaches
        // inactive objects, and the root itself is included in the results.
        foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
        {
            t.gameObject.layer = UILayer;
        }
        // These overlays and notices start hidden. The HUD, the swipe area, the ready overlay and
        // the camera stay active.
        foreach (GameObject hidden in new[] { c.pauseOverlay, c.reviveOverlay, end.gameObject, win.gameObject, c.upgradeOverlay,
            c.getDiamondsOverlay, c.insufficientCoconuts.gameObject, c.insufficientGold.gameObject })
        {
            hidden.SetActive(false);
        }
        return root;
    }

    // ---- assets ---------------------------------------------------------------------------

    static GameObject AnimalModel(string name, bool rider)
    {
        GameObject go = Mesh(name, null, 0, 0, 0);
        // There are five clips, and walk loops. Because walk is first, it becomes the default
        // clip.
        Anim(go, Clip("walk", 1, true), Clip("jump", 0.8f), Clip("left", 0.3f), Clip("right", 0.3f), Clip("punch", 0.5f));
        if (rider)
        {
            // Rider variants add a tarzan_body mesh one unit above the animal.
            Mesh("tarzan_body", go.transform, 0, 1, 0);
        }
        return go;
    }

    static GameObject GhostModel(string name)
    {
        GameObject root = Mesh(name, null, 0, 0, 0);
        root.AddComponent<Ghost>();
        // The hit box is a scale-2 collider child. Its toDestroy field points back to the ghost
        // root, not to the hit box.
        GhostColider hit = Thing("GhostHitBox", root.transform, 0, 0, 0, 2).AddComponent<GhostColider>();
        hit.type = Obstacle.ObstacleType.Ghost;
        hit.toDestroy = root;
        return root;
    }

    /// <summary>
    /// Returns what Host.Asset gives for a factory that builds a scaled collider mesh carrying
    /// script T. T must derive from Obstacle, which is why both Item and Obstacle work. The lambda
    /// captures name, type, scale and destructible.
    /// </summary>
    static GameObject Piece<T>(string name, Obstacle.ObstacleType type, float scale, bool destructible = true) where T : Obstacle
    {
        return Host.Asset(() =>
        {
            GameObject go = Thing(name, null, 0, 0, 0, scale);
            T o = go.AddComponent<T>();
            o.type = type;
            o.destructible = destructible;
            return go;
        });
    }

    // ---- helpers ---------------------------------------------------------------------------

    static GameObject Obj(string name, Transform parent, float x, float y, float z)
    {
        GameObject go = new GameObject(name);
        // The parent is assigned before the position because assigning a parent keeps the world
        // position; setting localPosition afterwards makes x, y and z relative to the parent. With
        // no parent, local and world positions are the same.
        if (parent != null)
        {
            go.transform.parent = parent;
        }
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject Mesh(string name, Transform parent, float x, float y, float z)
    {
        GameObject go = Obj(name, parent, x, y, z);
        go.AddComponent<MeshRenderer>();
        return go;
    }

    static GameObject Thing(string name, Transform parent, float x, float y, float z, float scale)
    {
        // The scale is uniform. The collider added here is what raycasts and physics hit.
        GameObject go = Mesh(name, parent, x, y, z);
        go.transform.localScale = new Vector3(scale, scale, scale);
        go.AddComponent<Collider>();
        return go;
    }

    static TextMesh Text(string name, Transform parent, float x, float y, string text)
    {
        // Text meshes always sit at local z 0, whatever the parent.
        TextMesh tm = Mesh(name, parent, x, y, 0).AddComponent<TextMesh>();
        tm.text = text;
        return tm;
    }

    static T Button<T>(string name, Transform parent, float x, float y, float size) where T : Component
    {
        // Every button is a Thing, so it has a renderer and a collider, with size as its uniform
        // scale.
        return Thing(name, parent, x, y, 0, size).AddComponent<T>();
    }

    static void UIButton(string method, Transform parent, float x, float y)
    {
        // The object name equals the method name, so tapping an object by its name reaches the
        // button that calls that method.
        Button<GameUIButton>(method, parent, x, y, 1.2f).methodToCall = method;
    }

    static void DiamondsButton(string method, GetDiamondsOverlay overlay, float x)
    {
        GetDiamondsButton b = Button<GetDiamondsButton>(method, overlay.transform, x, -1, 1.2f);
        b.overlay = overlay;
        b.methodToCall = method;
    }

    static TrackMenuButton TrackButton(string name, Transform parent, float x, float y, TrackController tc, string method)
    {
        TrackMenuButton b = Button<TrackMenuButton>(name, parent, x, y, 0.25f);
        b.control = tc;
        b.methodToCall = method;
        return b;
    }

    static void Mute(Transform parent, float x, float y, float size)
    {
        // Each mute button gets its own pair of materials, with SoundOn first.
        Button<MuteButton>("MuteButton", parent, x, y, size).mats = new[] { new Material("SoundOn"), new Material("SoundOff") };
    }

    static InsufficientNotice Notice(string name, Transform parent, string text)
    {
        return Text(name, parent, 0, 2.5f, text).gameObject.AddComponent<InsufficientNotice>();
    }

    // A GUI element: its position is a viewport point, its scale the share of the screen it covers.
    static GameObject Gui(string name, Transform parent, float x, float y, float w, float h)
    {
        // The world position set here overrides Obj's zero local position, so x and y stay
        // viewport values whatever the parent's position. The scale is local, though, so a
        // parent's scale multiplies it.
        GameObject go = Obj(name, parent, 0, 0, 0);
        go.transform.position = new Vector3(x, y, 0);
        go.transform.localScale = new Vector3(w, h, 1);
        go.AddComponent<GUITexture>();
        return go;
    }

    static Camera MenuCamera(string name, float x)
    {
        // Menu cameras stand at z -10, unrotated, on the far side of the origin from the scene
        // objects placed near z 0.
        return Obj(name, null, x, 0, -10).AddComponent<Camera>();
    }

    static void Touches(Camera cam)
    {
        // This single-touch controller sits on the camera and uses mask -1, which covers all
        // layers.
        STouchSCamController touch = cam.gameObject.AddComponent<STouchSCamController>();
        touch.cam = cam;
        touch.layerMask = -1;
    }

    static SceneFade Fader(GameObject go, Camera cam)
    {
        SceneFade fade = go.AddComponent<SceneFade>();
        fade.cam = cam;
        // Every fader gets its own new black material.
        fade.faderMaterial = new Material("fader") { color = Color.black };
        return fade;
    }

    static AdroidBackButton Back(string action)
    {
        // Each back handler is a separate root object named AndroidBack, and the caller sets one
        // of its control fields afterwards.
        AdroidBackButton back = Obj("AndroidBack", null, 0, 0, 0).AddComponent<AdroidBackButton>();
        back.action = action;
        return back;
    }

    static AudioSource Audio(string name, Transform parent)
    {
        AudioSource source = Obj(name, parent, 0, 0, 0).AddComponent<AudioSource>();
        source.clip = new AudioClip(name);
        return source;
    }

    static AnimationClip Clip(string name, float length, bool loop = false)
    {
        AnimationClip clip = new AnimationClip(name, length);
        // Looping clips use WrapMode.Loop, and all others play Once.
        clip.wrapMode = loop ? WrapMode.Loop : WrapMode.Once;
        return clip;
    }

    static Animation Anim(GameObject go, params AnimationClip[] clips)
    {
        // clips must contain at least one element, because clips[0] becomes the default clip. Each
        // clip is added under its own name.
        Animation anim = go.AddComponent<Animation>();
        foreach (AnimationClip clip in clips)
        {
            anim.AddClip(clip, clip.name);
        }
        anim.clip = clips[0];
        return anim;
    }
}
