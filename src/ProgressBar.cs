/*
 * Maps coin counts onto a vertical bar between startPoint and endPoint. It places the diamond and
 * bongo markers at their coin thresholds and moves the player marker as coins arrive. Init must
 * run before AddCoin or Refresh, since both divide by the maxCoins it sets.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour {
  public Transform startPoint;
  public Transform endPoint;
  public Transform diamond;
  public Transform player;
  public Transform bongo;
  public TextMesh max;
  public TextMesh current;
  public ParticleSystem particles;

  private float range;
  private float start;
  private int maxCoins;
  private int currCoins;

  void Awake () {
    start = startPoint.localPosition.y;
    range = endPoint.localPosition.y - start;
  }
  
  void Start () {
    enabled = false;
  }

  public void Init(int coinsForDiamond, int coinsForBongo, int maxCoin) {
    maxCoins = maxCoin;
    // Example: start 0, end 10, maxCoin 100 and coinsForDiamond 40 put the marker at y 4.
    diamond.localPosition = new Vector3(diamond.localPosition.x, start + range * coinsForDiamond / maxCoins, diamond.localPosition.z);
    // A zero bongo threshold hides the marker instead of placing it.
    if (coinsForBongo == 0) {
      bongo.renderer.enabled = false;
    } else  {
      bongo.localPosition = new Vector3(bongo.localPosition.x, start + range * coinsForBongo / maxCoins, bongo.localPosition.z);
    }
    currCoins = 0;
    max.text = maxCoins.ToString();
    current.text = currCoins.ToString();
  }

  public void AddCoin () {
    currCoins++;
    player.localPosition = new Vector3(player.localPosition.x, start + range * currCoins / maxCoins, player.localPosition.z);
    current.text = currCoins.ToString();
    particles.Emit(5);
  }

  public void Refresh(int coins) {
    currCoins = coins;
    player.localPosition = new Vector3(player.localPosition.x, start + range * currCoins / maxCoins, player.localPosition.z);
    current.text = currCoins.ToString();
  }
}
