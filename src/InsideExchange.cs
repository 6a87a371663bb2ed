/*
 * Polls touches each frame and, for every touch that begins on this object's GUITexture, performs
 * the exchange selected by type: it spends count1 of the source resource and adds count2 of the
 * target. When the source is short nothing changes and an infobox prefab is spawned showing the
 * name of the missing resource.
 */
using UnityEngine;

/// <summary>
/// Each value has its own case below; the first word names the resource spent, the last the one
/// received.
/// </summary>
public enum Exchange {GOLDTODIAMOND, DIAMONDTOGOLD, GOLDTOAPPLE, GOLDTOCOCONUTS};

public class InsideExchange : MonoBehaviour
{
    public Exchange type;
    public int count1;
    public int count2;
	
	void Update () 
	{
		// Two touches beginning on the button in the same frame each run the exchange, so it can
		// apply twice.
		foreach (Touch t in Input.touches) 
		{
			if (t.phase == TouchPhase.Began)
			{
				if (guiTexture.HitTest( t.position ) == true )
				{
					switch(type)
                    {
                        case Exchange.DIAMONDTOGOLD:
                            // usuniêcie diament
                            if(GameContent.diamonds >= count1)
                            {
                                GameContent.diamonds -= count1;
                                GameContent.gold += count2;
                            }
                            else
                            {
                                // The infobox is created from Resources and labelled with the
                                // resource that fell short, while the totals stay untouched.
                                GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/infobox"));
                                go.guiText.text = "diamonds";
                            }
                            break;
                        case Exchange.GOLDTOAPPLE:
                            if(GameContent.gold >= count1)
                            {
                                GameContent.gold -= count1;
                                GameContent.food += count2;
                            }
                            else
                            {
                                GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/infobox"));
                                go.guiText.text = "gold";
                            }
                            break;
 
                        case Exchange.GOLDTODIAMOND:
                            if(GameContent.gold >= count1)
                            {
                                GameContent.gold -= count1;
                                GameContent.diamonds += count2;
                            }
                            else
                            {
                                GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/infobox"));
                                go.guiText.text = "gold";
                            }
                            break;
                        case Exchange.GOLDTOCOCONUTS:
                            if(GameContent.gold >= count1)
                            {
                                GameContent.gold -= count1;
                                GameContent.coconuts += count2;
                            }
                            else
                            {
                                GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/infobox"));
                                go.guiText.text = "gold";
                            }
                            break;
                    }
				}
			} 
		}
	}
}
