using UnityEngine;

public class ExitAndLevel : MonoBehaviour {
	public GameController contol;

	void Update () {
		if(Application.platform == RuntimePlatform.Android)
		{
			// Repeats every frame the key is held.
			if (Input.GetKey(KeyCode.Escape))
			{
				contol.Invoke("BackToMainAction", 0.0f);
			}
		}
	}
}
