using UnityEngine;

public class ShopController : MonoBehaviour {

	public TextMesh goldTM;
	public TextMesh diamondTM;
	public TextMesh appleTM;
	public TextMesh cocountTM;

	// The shop starts itself with its scene.
	void Start () { InitShop(); }

	// sluzy do zainicjowania stanu sklepu
	public void InitShop ()
	{
		UpdateTopBar();
		
        // These ids must match the cases in Purches; the last one is Google's static test product.
        string[] ids = new string[] { 
	      "goldpack1",
            "goldpack2",
            "goldpack3",
            "goldpack4",
            "goldpack5",
            "diamonds1",
            "diamonds2",
            "diamonds3",
            "diamonds4",
            "diamonds5",
		"android.test.purchased"	};
			
		GoogleIAB.queryInventory( ids );
	}
	
	//sluzy do updatowania stanu wyswietlenia wlasnoœci w sklepie
	public void UpdateTopBar () {
		goldTM.text = GameContent.gold.ToString();
		diamondTM.text = GameContent.diamonds.ToString();
		appleTM.text = GameContent.food.ToString();
                cocountTM.text = GameContent.coconuts.ToString();
	}
	
	
}
