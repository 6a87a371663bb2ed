using UnityEngine;

public class ExitAndLevel : MonoBehaviour {
	public GameController contol;

	void Update () {
		if(Application.platform == RuntimePlatform.Android)
		{
			// Once a press, however long the key is held.
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				contol.Invoke("BackToMainAction", 0.0f);
			}
		}
	}
}
