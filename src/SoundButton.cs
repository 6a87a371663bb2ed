/*
 * Tap toggle for GlobalOptions.muted that keeps the tex overlay visible exactly while muted and
 * saves the setting after each change; no audio source is touched here.
 */
using UnityEngine;

public class SoundButton : MonoBehaviour
{
	
	public GUITexture tex;

	void Start()
	{
		if(!GlobalOptions.muted)
			tex.enabled=false;
		else
			tex.enabled=true;
	}
	
	void Update()
	{
		foreach(Touch touch in Input.touches) 
		{
			if(touch.phase==TouchPhase.Began)
			{
				if( guiTexture.HitTest(touch.position) == true )
				{
					if (GlobalOptions.muted)
					{
						tex.enabled=false;
						GlobalOptions.muted=false;
					}
					else
					{
						tex.enabled=true;
						GlobalOptions.muted=true;
					}
					GlobalOptions.SaveSettings();
				}
			}
		}
	}
}
