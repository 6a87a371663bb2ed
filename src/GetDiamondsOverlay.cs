/*
 * Trades 500 gold for one diamond on a Unity overlay, refreshing the controller's gold and diamond
 * text afterward.
 */
using UnityEngine;

public class GetDiamondsOverlay : MonoBehaviour
{
	
	public UIController control;
	
	public GetDiamondsOverlay()
	{
		
	}


	void Awake()
	{
	}
	void DiamondForGold()
	{
		// A balance of exactly 500 is enough; 499 falls through to insufficientGold.
		if (GameContent.gold >= 500) {
			GameContent.gold-=500;
			GameContent.diamonds++;

			control.goldTM.text = GameContent.gold.ToString ();
			control.diamondTM.text = GameContent.diamonds.ToString ();
		} else {
			control.insufficientGold.Spawn ();
		}
	}
	void Close()
	{
		this.gameObject.SetActive(false);
	}
}
