using UnityEngine;

public class ShopBackButton : MonoBehaviour 
{
	//generalnie niepotrzebny, ale sÂ³u¿y do zablokowania obiektu sklepu

	public GameObject market;
	
	void OnTouchDown() { TouchDown(); }
	
	/// <summary>
	/// Hides the shop object rather than destroying it, so it can be shown again with its state
	/// kept.
	/// </summary>
	void TouchDown () {
		market.SetActive(false);
	}
}
