/*
 * Boot scene setup: 40 fps cap, no screen sleep, saved data loaded, advert shown, then MainMenu
 * after 1.5 seconds.
 */
using UnityEngine;

public class StartScene : MonoBehaviour {
    void Awake()
    {
        Application.targetFrameRate = 40;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Invoke("LoadMain", 1.5f);
        GameContent.Load();
        enabled = false;
	  AdMobStarterDK.ShowFullscreen();
    }
	
    void LoadMain()
    {
        Application.LoadLevel("MainMenu");
    }
}
