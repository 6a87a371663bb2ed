/*
 * Tap handler that trades resources at a fixed rate: source and destiny pick the pair, gold buys
 * one diamond, apple or coconut for 500, and one diamond sells back for 500 gold. Both top bars
 * are refreshed after every tap, even when nothing changed, so Shop and control must be assigned.
 */
using UnityEngine;

public class Change : MonoBehaviour {
	
	public string source; // zmienna ktora wybiera zrodlo
	public string destiny; // wybiera co jest pozyskiwane
	public ShopController Shop; // wskaŸnik na logikê sklepu
	public GameMenuController control;
	
	void OnTouchDown() { TouchDown(); }
	
	void TouchDown () {
				
        switch(source)
        {
            case "gold":
                // Destiny must match the labels exactly, including "cocount"; for example 1200
                // gold with destiny "apple" leaves 700 gold and one more food, while 400 gold only
                // logs a message.
                switch(destiny)
                {
                    case "diamond":
                        if(GameContent.gold >= 500)
                        {
                            GameContent.gold -= 500;
                            GameContent.diamonds++;
                        }
                        else
                            Debug.Log("Not enough gold");
                        break;
                    case "apple":
                        if(GameContent.gold >= 500)
                        {
                            GameContent.gold -= 500;
                            GameContent.food++;
                        }
                        else
                            Debug.Log("Not enough gold");
                        break;
                    case "cocount":
                        if(GameContent.gold >= 500)
                        {
                            GameContent.gold -= 500;
                            GameContent.coconuts++;
                        }
                        else
                            Debug.Log("Not enough gold");
                        break;
                    default:
                        Debug.Log("can't find destination source");
                        break;
                }
                break;
            case "diamond":
                switch(destiny)
                {
                    case "gold":
                        Debug.Log("Il. Diamentow: " + GameContent.diamonds);
                        // The check allows spending the last diamond: 1 diamond becomes 0 and gold
                        // rises by 500.
                        if(GameContent.diamonds >= 1)
                        {
                            GameContent.diamonds --;
                            GameContent.gold += 500;
                        }
                        else
                            Debug.Log("Not enough Diamond");
                        break;
                    default:
                        Debug.Log("can't find destination source");
                        break;
                }
                break;
            default:
                Debug.Log("can't find source");
                break;
        }	
        // Runs for unknown pairs too, so both displays mirror GameContent after every tap.
        Shop.UpdateTopBar(); // odwoluje sie wskazuje zasÃ³b
        control.UpdateTopBar();
	}
}
