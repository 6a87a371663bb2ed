/*
 * Shows a countdown that drops by one each second and then destroys its object: Play(3) shows 3, 2
 * and 1 for a second each, then removes the overlay.
 */
using UnityEngine;

public class ReadyOverlay : MonoBehaviour {
  public TextMesh tm;
  private int count;

  void Awake () {
    enabled = false;
    if (!gameObject.activeSelf)
       gameObject.SetActive(true);
  }

  public void Play (int secs) {
    count = secs;
    tm.text = count.ToString();
    Invoke ("Countdown", 1.0f);
  }

  private void Countdown() {
    if((--count) > 0) {   
      tm.text = count.ToString();
      Invoke ("Countdown", 1.0f);
    } else {
	  DestroyImmediate(gameObject);
    }
  }
}
