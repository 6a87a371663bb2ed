using UnityEngine;

public class FreeGoldExit : MonoBehaviour 
{
	GameObject cam1;
	GameObject cam2;
	
	// The cameras are found while still active: FreeGold hides them in its Start, and Find skips
	// inactive objects.
	void Awake ()
	{
		cam1 = GameObject.Find("Camera animal");
		cam2 = GameObject.Find("Camera hairs");
	}
	
	void Update () 
	{
		// Closes its parent panel on a tap; on PlayerMenu the two cameras are switched on first.
		foreach (Touch t in Input.touches) 
		{
			if (t.phase == TouchPhase.Began)
			{
				if (guiTexture.HitTest( t.position ) == true )
				{
					if(Application.loadedLevelName=="PlayerMenu")
					{
						cam1.SetActive(true);
						cam2.SetActive(true);
					}
					Destroy(transform.parent.gameObject);
				}
			} 
		}
	}
}
