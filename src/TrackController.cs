/*
 * Drives the track selection screen, where a world model turns to face the chosen track. Awake
 * loads GameContent if needed, shifts buttons for the screen ratio, shows bongo markers for tracks
 * whose level value is 2 and starts music; Start shows the last played track and, after a bongo
 * catch, spins one track forward. CycleTrack and UnlockCurrent decide which of the play, unlock
 * and finish-previous controls are shown, and PlayAction records the track and fades into its
 * level scene.
 */
using UnityEngine;

public class TrackController : MonoBehaviour
{
    int currentTrack = 1;
    int oldTrack; // potrzebna do animacjicia³a
    bool bongoCaught; // the catch that Start clears, kept for PlayAction's event

    //poszczegolne klasy animacji
    public Animation moveAnim;
    public Animation zoomAnim;

    //lista obiektow ktore sygnalizuja brak zasobów
    public ParticleSystem[] insufficientFlashes;

    public TextMesh goldTM;
    public TextMesh diamondTM;
    public TextMesh appleTM;
    public TextMesh coconutTM;

    // ustawienia poszczegolnych planet
    Vector3[] trackRotations = new Vector3[]
    {
        new Vector3(-79f, 170.8f, -180),
        new Vector3(-52.2f, 31.71f, -12.28f),
        new Vector3(72.085f, 0.044f, -118.02f),
        new Vector3(68.7f, -114f, -119.639f),
        new Vector3(17.2f, 61.6f, 46.5f),
        new Vector3(-45.4f, 171.406f, 97.507f),
        new Vector3(3.3f, -143.3f, 134.56f)
    };

    /// <summary>
    /// Same array object as GameContent.levels, so unlocking here changes the shared game data
    /// directly.
    /// </summary>
    int[] levels;

    public TrackUnlockButton unlockButton;
    public GameObject playButton;
    public GameObject finishPrevious;

    //komponenty dymkuz krainami musicalnymi
    public Renderer[] bongoRenderers;

    SceneFade fader;

   //komponenty strza³ki
    public Transform leftArrow;
    public Transform rightArrow;
    public Transform backButton;

    void Awake()
    {
	 // sluzy do za³adowania nowej gry, static bool
        if (!GameContent.initialized)
            GameContent.Load();
	  //// sluzy do ustawienia odpowenich progoji ekranu
        AspectRatio ar = GameContent.aspectRatio;
        // Only 16:9 and 3:2 shift controls; other ratios keep their scene positions.
        if (ar == AspectRatio.Ratio169)
        {
            Vector3 vec = leftArrow.localPosition;
            vec.x = -1.53f;
            leftArrow.localPosition = vec;
            vec = rightArrow.localPosition;
            vec.x = 1.49f;
            rightArrow.localPosition = vec;
            vec = backButton.localPosition;
            vec.x = 1.1f;
            backButton.localPosition = vec;
            vec = playButton.transform.localPosition;
            vec.x = 1.29f;
            playButton.transform.localPosition = vec;
        }
        else if (ar == AspectRatio.Ratio32)
        {
            Vector3 vec = backButton.localPosition;
            vec.x = 0.88f;
            backButton.localPosition = vec;
            vec = playButton.transform.localPosition;
            vec.x = 1.06f;
            playButton.transform.localPosition = vec;
        }

        fader = GetComponent<SceneFade>();

	  
        levels = GameContent.levels;

        for (int i = 0; i < levels.Length; i++)
        {
           // sluzy do wlaczenia dymkow muzycznych
            if (levels[i] == 2)
                bongoRenderers[i].enabled = true;
        }

        // sluzy do wlaczenia muzyki
        audio.mute = GlobalOptions.muted;
        // audio is the AudioSource on this object, set from the saved options before it plays.
        audio.volume = GlobalOptions.musicVolume;
        audio.Play();
    }

//s³u¿y do za³adowania poziomu i za³aowania zasobów
    void Start()
    {
        UpdateTopBar();

        currentTrack = GameContent.lastPlayedLevel;

        SetTrack(currentTrack);
	        
        unlockButton.Toggle(false);
        finishPrevious.SetActive(false);
       
        // Nothing here needs Update; the invoked SpinWorld still runs while the component is
        // disabled.
        enabled = false;

        // The flag is copied before GameContent's copy is cleared, so PlayAction can still report
        // it and the spin happens once per catch.
        bongoCaught = GameContent.bongoCatch;
        if (GameContent.bongoCatch)
        {
            GameContent.bongoCatch = false;
            Invoke("SpinWorld", 0.2f);
        }
	  
	 // Counted per visit to this screen; AdroidBackButton shows an advert when the count reaches a
	 // multiple of seven.
	 GlobalAdvert.FullScreenAdv++;   
	 Debug.Log("Reklama full za:  " + GlobalAdvert.FullScreenAdv); 
    }

    void SpinWorld()
    {
        CycleTrack(true);
    }

    public void CycleTrack(bool forward)
    {
        oldTrack = currentTrack; // sluzy do pomocy animacji
        
        if (forward)
        {
            // Wraps at both ends: with levelsCount 7, forward from 7 gives 1 and backward from 1
            // gives 7.
            if (currentTrack + 1 > GameContent.levelsCount)
                currentTrack = 1; 
            else
                currentTrack++;
        }
        else
        {
            if (currentTrack - 1 < 1)
                currentTrack = GameContent.levelsCount;
            else
                currentTrack--;
        }

        // Clip names pair old and new track, such as "7-1", so a clip must exist for every
        // adjacent pair including the wrap.
        moveAnim.Play(oldTrack + "-" + currentTrack); // odtwarzaj liczy sobie ³adownaie regionu poprzedni i obecny
        zoomAnim.Play("zoomout");
        zoomAnim.PlayQueued("zoomin");

        // A level value above 0 shows the play button; a 0 after a track whose value is 2 offers
        // an unlock; any other 0 shows the finish-previous notice.
        if (levels[currentTrack - 1] > 0)
        {
            unlockButton.Toggle(false);
            playButton.collider.enabled = true;
            playButton.renderer.enabled = true;
            finishPrevious.SetActive(false);
        }
        else if (currentTrack > 1 && levels[currentTrack - 2] == 2)
        {
            // The price shown equals the track number, matching the diamonds UnlockCurrent
            // charges; SetPrice also reveals the unlock button.
            unlockButton.SetPrice(currentTrack);
            playButton.collider.enabled = false;
            playButton.renderer.enabled = false;
            finishPrevious.SetActive(false);
        }
        else
        {
            playButton.collider.enabled = false;
            playButton.renderer.enabled = false;
            unlockButton.Toggle(false);
            finishPrevious.SetActive(true);
        }
    }

// sluzy do odblokowania zasobów
    public void UnlockCurrent()
    {
        if (levels[currentTrack - 1] > 0)
        {
            unlockButton.Toggle(false);
        }
        else if (GameContent.diamonds >= currentTrack)
        {
            // Track 3 costs 3 diamonds; the new value 1 makes it playable but does not open the
            // next track's unlock, which needs 2.
            GameContent.diamonds -= currentTrack;
            levels[currentTrack - 1] = 1;
            unlockButton.Toggle(false);
            
            UpdateTopBar();

            playButton.collider.enabled = true;
            playButton.renderer.enabled = true;
        }
        else 
        {
            // Needs at least two flashes; index 1 is the one emitted when diamonds fall short.
            insufficientFlashes[1].Emit(1);
        }
    }

    //uaktualnia ekran top
    public void UpdateTopBar()
    {
        goldTM.text = GameContent.gold.ToString();
        diamondTM.text = GameContent.diamonds.ToString();
        appleTM.text = GameContent.food.ToString();
	 coconutTM.text = GameContent.coconuts.ToString();
    }

    // sluzy do wstawienia elemnentu pere³adowania planet
    public void SetTrack(int track)
    {
        // Valid for tracks 1 to 7, one entry per rotation.
        moveAnim.transform.localRotation = Quaternion.Euler(trackRotations[track - 1]);
    }

    // sluzy do przejscia z wyborku do menu g³ownego
    public void BackAction()
    {
        fader.FadeOutAndLoad("GameMenu");
    }

    // sluzy do przejycia do poziomu
    public void PlayAction()
    {
        string isBongoColected = string.Empty;

        // Scene names follow "level N"; MuteButton relies on that word to find the
        // SoundController.
        fader.FadeOutAndLoad("level " + currentTrack);
        GameContent.lastPlayedLevel = currentTrack;

        // sluzy wyslania informacji do sprawdzania pocz¹tkowych ustawieñ dla poziomu
        if(bongoCaught)
            isBongoColected = "have";
	  else
	     isBongoColected = "haven't";

	 // Sends the bongo flag as "have" or "haven't" together with the track number under one event
	 // name.
	 System.Collections.Generic.Dictionary<string, string> playerItems = new System.Collections.Generic.Dictionary<string, string>();
	 playerItems.Add("isBongoColected: ", isBongoColected);
	 playerItems.Add("TrackLevel: ", currentTrack.ToString());
	 FlurryAndroid.logEvent("EventWithParams", playerItems);
    }
}
