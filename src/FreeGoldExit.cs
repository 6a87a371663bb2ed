using UnityEngine;

public class FreeGoldExit : MonoBehaviour 
{
	
	void Update () 
	{
		// Closes its parent panel on a tap; on PlayerMenu the two cameras are found and switched
		// on first.
		foreach (Touch t in Input.touches) 
		{
			if (t.phase == TouchPhase.Began)
			{
				if (guiTexture.HitTest( t.position ) == true )
				{
					if(Application.loadedLevelName=="PlayerMenu")
					{
						GameObject.Find("Camera animal").SetActive(true);
						GameObject.Find("Camera hairs").SetActive(true);
					}
					Destroy(transform.parent.gameObject);
				}
			} 
		}
	}
}
