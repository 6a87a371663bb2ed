// Stand-in for the GoogleIAB plug-in (Google Play in-app billing). Google Play is not here: the
// inventory holds nothing bought and every purchase answers unpaid, so nothing is ever granted.
using UnityEngine;

public class GoogleIAB
{
	public static void queryInventory(string[] skus)
	{
		Debug.Log("[GoogleIAB] queryInventory " + string.Join(", ", skus) + ": nothing bought");
	}

	public static void purchaseProduct(string sku)
	{
		Debug.Log("[GoogleIAB] purchaseProduct " + sku + ": unpaid, Google Play billing is not available here");
	}
}
