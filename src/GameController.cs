/*
 * Runs one level and holds the player's lane, health, coin count and the pause, punch, jump and
 * invulnerability flags. Obstacles and items report contacts through ObstacleHit, which changes
 * health and counters and can end the level through GameOver or GameWon; UI buttons reach the
 * private *Action methods by name. The component is enabled only while Update interpolates a lane
 * change, so enabled doubles as a busy flag for SwitchLanes. Start disables it and schedules
 * Unpause after a three-second countdown, and the pause and revive screens freeze play by setting
 * Time.timeScale to 0.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    SceneFade fader;
    int currentLevel;
    public UIController uiControl;
    int currCoins;
    public int maxCoins, diamondCoins, bongoCoins, destructibleObstacleNum;
    public Obstacles obstacleControl;
    public TarzanModel model;
    public Animation jumpAnim;
    public Transform tarzan;
    Vector3 newPos;
    int currentLane = 2;
    int health = 100;
    float lerpSmooth;
    public SoundController soundControl;
    public Animal currentAnimal;
    bool isPunching, isPaused, isInvul, canJump = true;
    public bool isBongoCollected;
    bool isDiamondCollected;
    public GameObject coconutBullet;
    public ParticleSystem hurtParticles;
    public SplineController spline;
    public SplineInterpolator interp;
    public GameObject bongo, popupPrefab;
    public bool isNight;
    public Transform shadow;
    float startTime;
    public Animation cameraWobble;

    void Awake()
    {
        // When the scene is opened without going through the menus, content is loaded here and the
        // player animal defaults to ARMADILO.
        if (!GameContent.initialized)
        {
            GameContent.Load();

            GameContent.playerAnimal = AnimalType.ARMADILO;
            // The level number is the scene name after its first six characters, e.g. "level 3"
            // gives 3, the same name RetryAction loads.
            GameContent.lastPlayedLevel = int.Parse(Application.loadedLevelName.Remove(0, 6));
        }

        currentAnimal = GameContent.getAnimal(GameContent.playerAnimal);

        model.Init();

        if (currentAnimal.type == AnimalType.HIPO)
        {
            model.transform.localPosition = new Vector3(0, -0.3f, 0);
            shadow.localPosition = new Vector3(-0.02051353f, -0.6064548f, -1.148034f);
        }
        

        currentLevel = GameContent.lastPlayedLevel;
        Debug.Log("[GC] Current level: " + currentLevel);

        // Without a UIController assigned, one of three UI camera prefabs is instantiated to match
        // the stored aspect ratio.
        if (!uiControl)
        {
            switch (GameContent.aspectRatio)
            {
                case AspectRatio.Ratio43:
                    uiControl = (Instantiate(Resources.Load("Prefabs/UI/UICam43")) as GameObject).GetComponent<UIController>();
                    break;
                case AspectRatio.Ratio32:
                    uiControl = (Instantiate(Resources.Load("Prefabs/UI/UICam32")) as GameObject).GetComponent<UIController>();
                    break;
                case AspectRatio.Ratio169:
                    uiControl = (Instantiate(Resources.Load("Prefabs/UI/UICam169")) as GameObject).GetComponent<UIController>();
                    break;

            }
        }
        fader = uiControl.fader;

        uiControl.Init(this);
        uiControl.goldTM.text = GameContent.gold.ToString();
        uiControl.diamondTM.text = GameContent.diamonds.ToString();
        uiControl.healthTM.text = "100%";
        uiControl.coconutTM.text = GameContent.coconuts.ToString();

        soundControl.InitForAnimal(currentAnimal.type);
        // The player starts in lane 2, so the first target is x = 1.75.
        newPos = LaneOffset(currentLane);

        // levels holds one state per level at index currentLevel - 1; state 2, which GameWon sets
        // on a win, counts as the bongo already caught.
        isBongoCollected = GameContent.levels[currentLevel - 1] == 2;

    }

    /// <summary>
    /// Runs three seconds after Start, once the ready countdown ends: starts the walk, gives the
    /// first renderer named tarzan_body the night material at night, starts the spline and camera
    /// wobble, and stamps startTime for the end-screen timer.
    /// </summary>
    private void Unpause()
    {
        model.PlayAnimation("walk");
        if (isNight)
        {
            foreach (Renderer r in model.tarzan.GetComponentsInChildren<Renderer>())
            {
                if (r.gameObject.name == "tarzan_body")
                {
                    r.material = Resources.Load("Materials/Game/TarzanNight") as Material;
                    break;
                }
            }
        }

        spline.start();
        cameraWobble.Play();
        startTime = Time.time;
    }

    void Start()
    {
        if (currentAnimal.type == AnimalType.HIPO)
        {
            model.animal.animation["jump"].speed = 0.38f;
            model.tarzan.animation["jump"].speed = 0.38f;
        }

        obstacleControl.generateObstacles();

        // Coin thresholds round up: with maxCoins 50 the diamond spawns from 30 coins and the
        // bongo from 40; with 7 they are 5 and 6.
        diamondCoins = Mathf.CeilToInt(maxCoins * 0.6f);
        bongoCoins = Mathf.CeilToInt(maxCoins * 0.8f);

        // When the bongo was caught before, the bongo threshold is zeroed and ObstacleHit instead
        // ends the level at maxCoins.
        if (isBongoCollected)
        {
            bongoCoins = 0;
        }

        uiControl.progressBar.Init(diamondCoins, bongoCoins, maxCoins);

        uiControl.readyOverlay.Play(3);

        // Invoke still fires on a disabled component; disabling stops Update and opens
        // SwitchLanes, whose busy check reads enabled.
        Invoke("Unpause", 3);
        enabled = false;
    }

    void Update()
    {
        // Each frame the blend factor grows by agility/120 and lerps from the current position,
        // not the start, so the move eases out. With agility 30 it takes 0.25, 0.5, 0.75, then the
        // fourth frame snaps to newPos and disables the component; agility of 120 or more snaps on
        // the first frame.
        float lerpTime = GameContent.getAgility() / 120f;

        if (lerpSmooth + lerpTime < 1)
        {
            lerpSmooth += lerpTime;
            tarzan.localPosition = Vector3.Lerp(tarzan.localPosition, newPos, lerpSmooth);
        }
        else
        {
            lerpSmooth = 1;
            tarzan.localPosition = newPos;
            enabled = false;
        }
    }

    /// <summary>
    /// Lanes run 0 to 3; input is ignored while a lane move is still running or the game is paused,
    /// and a step past either edge does nothing, e.g. a right move in lane 3.
    /// </summary>
    public void SwitchLanes(bool right)
    {
        if (!enabled && !isPaused)
        {
            if (right)
            {
                if (currentLane < 3)
                {
                    
                    currentLane++;
                    model.PlayAnimation("right");
                    lerpSmooth = 0;
                    newPos = LaneOffset(currentLane);
                    enabled = true;
                }
            }
            else
            {
                if (currentLane > 0)
                {
                    currentLane--;
                    
                    model.PlayAnimation("left");
                    lerpSmooth = 0;
                    newPos = LaneOffset(currentLane);
                    enabled = true;
                }
            }
        }
    }

    public void Jump()
    {
        // Animals with the shoot flag jump, and only if their jump flag is set; all others punch.
        // Each action is locked until its end callback fires 0.1 s after the time PlayAnimation
        // returns.
        if (currentAnimal.shoot)
        {
            if (currentAnimal.jump)
            {
                if (canJump)
                {
                    Invoke("JumpEnded", model.PlayAnimation("jump") + 0.1f);

                    jumpAnim.Play();
                    // Clearing canJump also blocks FireAction until JumpEnded runs.
                    canJump = false;
                }
                else
                {
                    Debug.Log("Cant jump yet");
                }
            }
            else
            {
                Debug.Log("Animal cant jump");
            }
        }
        else
        {
            if (!isPunching)
            {
                Invoke("PunchEnded", model.PlayAnimation("punch") + 0.1f);
                // While isPunching is set, trees, hives, webs and ghosts cost no health; stones
                // still do.
                isPunching = true;
            }
        }
    }

    void JumpEnded() { canJump = true; }
    void PunchEnded() { isPunching = false; }

    /// <summary>
    /// Lanes are 3.5 units apart and symmetric around x = 0; any other index logs a warning and
    /// falls back to lane 2's position.
    /// </summary>
    public Vector3 LaneOffset(int pos)
    {
        switch (pos)
        {
            case 0: return new Vector3(-5.25f, 0, 0);
            case 1: return new Vector3(-1.75f, 0, 0);
            case 2: return new Vector3(1.75f, 0, 0);
            case 3: return new Vector3(5.25f, 0, 0);
            default: Debug.LogWarning("[GC] OOB lane"); return new Vector3(1.75f, 0, 0);
        }
    }

    /// <summary>
    /// Base damage is 15 for trees and hives, 10 for webs and 25 for stones and ghosts, before
    /// DecreaseLife scales it.
    /// </summary>
    public void ObstacleHit(Obstacle.ObstacleType type)
    {
        switch (type)
        {
            case Obstacle.ObstacleType.ObstacleTree:
                if (!isPunching)
                {
                    DecreaseLife(15);
                }
                soundControl.PlayCrash();
                break;
            case Obstacle.ObstacleType.ObstacleHive:
                if (!isPunching)
                {
                    DecreaseLife(15);
                }
                soundControl.PlayCrash();
                break;
            case Obstacle.ObstacleType.ObstacleWeb:
                if (!isPunching)
                {
                    DecreaseLife(10);
                }
                soundControl.PlayCrash();
                break;
            case Obstacle.ObstacleType.ObstacleStone:
                DecreaseLife(25);
                soundControl.PlayCrash();
                break;
            case Obstacle.ObstacleType.ItemGold:
                GameContent.gold++;
                currCoins++;
                uiControl.goldTM.text = GameContent.gold.ToString();
                uiControl.progressBar.AddCoin();

                // Checked on every coin in this order, so each coin past a threshold calls its
                // spawn again. With maxCoins 50 and no bongo yet, coins 30 to 39 call SpawnDiamond
                // and 40 onward SpawnBongo; with the bongo caught before, coin 50 calls GameOver
                // with health above zero, which shows the end screen.
                if (currCoins >= maxCoins && isBongoCollected)
                {
                    GameOver();
                }
                else if (currCoins >= bongoCoins && !isBongoCollected)
                {
                    obstacleControl.SpawnBongo();
                }
                else if (currCoins >= diamondCoins)
                {
                    obstacleControl.SpawnDiamond();
                }
                soundControl.PlayCollect(true);
                break;
            case Obstacle.ObstacleType.ItemApple:
                GameContent.food += 1;
                // Apples heal 25, capped at 100, e.g. 90 becomes 100.
                if ((health += 25) > 100)
                {
                    health = 100;
                }
                uiControl.healthTM.text = health + "%";
                soundControl.PlayCollect(true);
                break;
            case Obstacle.ObstacleType.ItemCoconut:
                GameContent.coconuts += 1;
                uiControl.coconutTM.text = GameContent.coconuts.ToString();
                soundControl.PlayCollect(true);
                break;
            case Obstacle.ObstacleType.ItemDiamond:
                GameContent.diamonds++;
                // Only whether a diamond was taken is kept; the end screen gets it as 1 or 0.
                isDiamondCollected = true;
                uiControl.diamondTM.text = GameContent.diamonds.ToString();
                soundControl.PlayCollect(true);
                break;
            case Obstacle.ObstacleType.ItemBongo:
                BongoCollected();
                break;
            case Obstacle.ObstacleType.Ghost:
                if (!isPunching)
                {
                    DecreaseLife(25);
                }
                soundControl.PlayCrash();
                break;
            default: Debug.LogWarning("[GC] Unindentified type: " + (int)type); break;
        }
    }

    /// <summary>
    /// Does nothing during invulnerability. Damage is scaled by strength and rounded up: 25 with
    /// strength 35 gives ceil(12.5) = 13. A surviving hit grants 2 s of blinking invulnerability;
    /// reaching 0 hides the model, stops the track and calls GameOver a second later, which then
    /// offers a revive.
    /// </summary>
    void DecreaseLife(int dec)
    {
        if (!isInvul)
        {
            hurtParticles.Emit(8);
            health -= Mathf.CeilToInt(dec * (1 - currentAnimal.strenght / 70f));

            if (health <= 0)
            {
                health = 0;
                model.Disappear();
                spline.ToggleEnabled(false);
                isPaused = true;
                cameraWobble.Stop();
                Invoke("GameOver", 1);
            }
            else
            {
                model.BlinkFor(2);
                isInvul = true;
                Invoke("InvulnerabilityEnd", 2);
            }
            uiControl.healthTM.text = health + "%";
        }
    }

    void InvulnerabilityEnd() { isInvul = false; }

    public void CreatePopup(string text)
    {
        GameObject go = Instantiate(popupPrefab) as GameObject;
        PopupMessage pm = go.GetComponent<PopupMessage>();
        pm.Play(text);
    }

    /// <summary>
    /// Reached with health above zero when all coins are taken after an earlier bongo, showing the
    /// end screen, or with zero health, which opens the revive screen and freezes time. Time.time
    /// is scaled, so paused stretches don't count toward finalTime. CancelInvoke stops every
    /// pending Invoke on the obstacle controller, including a ghost scheduled by Revive.
    /// </summary>
    void GameOver()
    {
        soundControl.run.Stop();
        cameraWobble.Stop();
        isPaused = true;
        float finalTime = Time.time - startTime;

        if (health > 0)
        {
            uiControl.endOverlay.InitEnd(currCoins, (isDiamondCollected ? 1 : 0), health, Mathf.CeilToInt(finalTime));
            Time.timeScale = 1;
        }
        else
        {
            uiControl.reviveOverlay.SetActive(true);
            Time.timeScale = 0;
        }

        spline.ToggleEnabled(false);
        obstacleControl.CancelInvoke();

        GameContent.Save();
    }


    /// <summary>
    /// Reached through the bongo. Moves the level from state 1 to 2 and pays 200 gold plus half the
    /// remaining health by integer division, e.g. 75 health adds 37; the win screen is told whether
    /// every coin was taken.
    /// </summary>
    void GameWon()
    {
        soundControl.run.Stop();
        isPaused = true;
        uiControl.touchControl.Purge();

        if (GameContent.levels[currentLevel - 1] == 1)
        {
            GameContent.levels[currentLevel - 1] = 2;
        }

        cameraWobble.Stop();
        GameContent.gold += 200;

        GameContent.gold += (health / 2);
        uiControl.goldTM.text = GameContent.gold.ToString();

        uiControl.winOverlay.Show(currCoins, (currCoins == maxCoins), (health / 2));

        spline.ToggleEnabled(false);

        obstacleControl.CancelInvoke();

        AchievementMenu.FinishedTrack(currentLevel - 1);

        GameContent.Save();
    }

    /// <summary>
    /// Restores full health, the track and normal time, and schedules a ghost 10 to 19 whole
    /// seconds later, since the int overload of Random.Range excludes its upper bound. Disabling
    /// the component reopens SwitchLanes.
    /// </summary>
    void Revive()
    {
        Time.timeScale = 1;
        isPaused = false;
        soundControl.run.Play();

        uiControl.reviveOverlay.SetActive(false);
        spline.ToggleEnabled(true);
        health = 100;
        uiControl.healthTM.text = health + "%";
        model.BlinkFor(1);

        obstacleControl.Invoke("SpawnGhost", Random.Range(10, 20));
        cameraWobble.Play();
        enabled = false;
    }

    void BongoCollected()
    {
        FlurryAndroid.logEvent("GameEndedWithBongo");

        GameWon();
    }

    public void UpdateTopBar()
    {
        uiControl.goldTM.text = GameContent.gold.ToString();
        uiControl.diamondTM.text = GameContent.diamonds.ToString();
        uiControl.coconutTM.text = GameContent.coconuts.ToString();
    }

    void RetryAction()
    {
        // Reloads the current level's scene by the same "level N" name Awake parses.
        fader.FadeOutAndLoad("level " + currentLevel);
    }

    public void PauseAction()
    {
        if (!isPaused)
        {
            uiControl.touchControl.Purge();
            isPaused = true;
            uiControl.pauseOverlay.SetActive(true);
            spline.ToggleEnabled(false);

            // With timeScale 0, scaled Invoke timers such as JumpEnded and InvulnerabilityEnd also
            // wait until ContinueAction restores it.
            Time.timeScale = 0;
        }
    }

    void ContinueAction()
    {
        if (isPaused)
        {

            uiControl.touchControl.Purge();
            isPaused = false;
            uiControl.pauseOverlay.SetActive(false);
            spline.ToggleEnabled(true);
            Time.timeScale = 1;
        }
    }

    void FireAction()
    {
        // Throwing is blocked mid-jump. The bullet gets the track points ahead from the
        // interpolator and newPos, the lane the player is heading to rather than the current
        // position.
        if (canJump)
        {
            if (GameContent.coconuts > 0)
            {
                GameContent.coconuts -= 1;
                uiControl.coconutTM.text = GameContent.coconuts.ToString();
                Vector3[] positions = interp.GetForwardHermites();
                GameObject go = Instantiate(coconutBullet) as GameObject;
                go.GetComponent<Bullet>().InitWithTrack(positions, newPos);
            }
            else
            {
                uiControl.insufficientCoconuts.Spawn();
            }
        }
    }

    void UpgradeAction()
    {
        uiControl.upgradeOverlay.gameObject.SetActive(true);
    }

    void HideUpgradesAction()
    {
        uiControl.upgradeOverlay.gameObject.SetActive(false);
    }

    void BackToMainAction()
    {
        FlurryAndroid.logEvent("BackToMainMenu");
        GameContent.Save();
        fader.FadeOutAndLoad("GameMenu");

        // Time is set back to normal because this can be reached from screens that froze it.
        Time.timeScale = 1;
    }

    void AnotherTrackAction()
    {
        FlurryAndroid.logEvent("BackToTrackMenu");
        GameContent.Save();
        fader.FadeOutAndLoad("TrackMenu");
        Time.timeScale = 1;
    }

    void AnotherTrackAllowAction()
    {
        // Sets the saved bongoCatch flag before returning to the track menu.
        GameContent.bongoCatch = true;
        GameContent.Save();
        fader.FadeOutAndLoad("TrackMenu");
        Time.timeScale = 1;
    }

    void GiveUpAction()
    {
        FlurryAndroid.logEvent("PlayerGiveUp");
        uiControl.reviveOverlay.SetActive(false);

        Time.timeScale = 1;

        // Giving up skips the revive and shows the end screen with the current health and elapsed
        // time.
        uiControl.endOverlay.InitEnd(currCoins, (isDiamondCollected ? 1 : 0), health, Mathf.CeilToInt(Time.time - startTime));
    }

    void ReviveAction()
    {
        // A revive costs 5 diamonds, saved before reviving; with fewer, the screen to get diamonds
        // opens instead.
        if (GameContent.diamonds >= 5)
        {
            GameContent.diamonds -= 5;
            UpdateTopBar();
            GameContent.Save();

            Revive();
        }
        else
        {
            uiControl.getDiamondsOverlay.SetActive(true);
        }
    }
}
