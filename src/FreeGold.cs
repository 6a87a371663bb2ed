/*
 * In the PlayerMenu scene, hides two cameras on start, then reactivates them and destroys this
 * object when a new touch lands on the exit texture.
 */
using UnityEngine;

public class FreeGold:MonoBehaviour
{
	public GUITexture exit;
	GameObject cam1;
	GameObject cam2;
	void Start()
	{
		if(Application.loadedLevelName=="PlayerMenu")
		{
			cam1=GameObject.Find("Camera animal");
			cam2=GameObject.Find("Camera hairs");
			cam1.SetActive(false);
			cam2.SetActive(false);
		}
	}
	void Update()
	{
		foreach(Touch touch0 in Input.touches)
		{
			if(touch0.phase==TouchPhase.Began&&exit.HitTest(touch0.position))
			{
				// cam1 and cam2 are assigned only in PlayerMenu, so this check keeps them from
				// being used in other scenes.
				if(Application.loadedLevelName=="PlayerMenu")
				{
					cam1.SetActive(true);
					cam2.SetActive(true);
				}
				Destroy(gameObject);
			}
		}
	}
}
