/*
 * Maps the Android back key to the controller method chosen by action, and checks the shared
 * advert counter every frame on any platform.
 */
using UnityEngine;

public class AdroidBackButton : MonoBehaviour 
{
	public string action;

	public GameMenuController control;
	public MMController MMcontrol;
	public TutorialGameController tutcontrol;
	public BongoMenu BongoControl;
	public TrackController TrackControl;

	void Update()
	{

		// GetKeyDown fires once a press, so the chosen action runs once however long the key is held.
		if(Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				// Null or unknown actions fall to default and quit the app; each named case skips
				// its call when its controller field is unassigned.
				switch (action) {
				case "back":
					if (control)
						control.Invoke("BackAction", 0.0f);
					break;
				case "exit":
					if (MMcontrol)
						MMcontrol.SwitchTo("Exit");
					break;

				case "GameMenu":
					if (tutcontrol)
						tutcontrol.Invoke("BackToMainAction", 0.0f);
					break;
				case "Bongo":
					if (BongoControl)
						BongoControl.Invoke("BackToMenuAction", 0.0f);
					break;
				case "Track":
					if (TrackControl)
						TrackControl.Invoke("BackAction", 0.0f);
					break;

				default:
					Application.Quit();
					break;
				}
			}
		}

		// TrackController.Start adds one per visit, so from 1 six visits reach 7, the advert
		// shows, and counting restarts at 1.
		if(GlobalAdvert.FullScreenAdv % 7 == 0 ) {
		   Debug.Log("Reklama juz:  " + GlobalAdvert.FullScreenAdv); 
		   AdMobStarterDK.ShowFullscreen(); // tu wyswietla reklame
		   GlobalAdvert.FullScreenAdv = 1;
		   Debug.Log("Reklama minela:  " + GlobalAdvert.FullScreenAdv);
		}

	}
}
