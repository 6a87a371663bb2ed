/*
 * Tap handler that starts a GoogleIAB purchase for the product id held in pack; the ten accepted
 * ids are the same ones ShopController queries, and any other value, null included, only logs a
 * message.
 */
using UnityEngine;

public class Purches : MonoBehaviour {
	
	public string pack;
	
	void OnTouchDown() { TouchDown(); }
	
	void TouchDown () {
		
				
        // Each case passes its own label unchanged as the product id, so a new pack needs a new
        // case here and a matching id in ShopController's list.
        switch(pack)
        {
            case "goldpack1":
		Debug.Log("GoldPack 1");
		GoogleIAB.purchaseProduct("goldpack1");

                break;
            case "goldpack2":
		Debug.Log("GoldPack 2");
		GoogleIAB.purchaseProduct("goldpack2");
                break;
            case "goldpack3":
		Debug.Log("GoldPack 3");
		GoogleIAB.purchaseProduct("goldpack3");
                break;
            case "goldpack4":
		Debug.Log("GoldPack 4");
		GoogleIAB.purchaseProduct("goldpack4");
                break;
            case "goldpack5":
		Debug.Log("GoldPack 5");
		GoogleIAB.purchaseProduct("goldpack5");
                break;
            case "diamonds1":
		Debug.Log("diamonds 1");
		GoogleIAB.purchaseProduct("diamonds1");
                break;
            case "diamonds2":
		Debug.Log("diamonds 2");
		GoogleIAB.purchaseProduct("diamonds2");
                break;
            case "diamonds3":
		Debug.Log("diamonds 3");
		GoogleIAB.purchaseProduct("diamonds3");
                break;
            case "diamonds4":
		Debug.Log("diamonds 4");
		GoogleIAB.purchaseProduct("diamonds4");
                break;
            case "diamonds5":
		Debug.Log("diamonds 5");
		GoogleIAB.purchaseProduct("diamonds5");
                break;
            default:
                Debug.Log("can't find package");
                break;
        }	
	}
}
