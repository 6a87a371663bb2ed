/*
 * Shows a two-layer text popup attached to the first orthographic camera: Awake shrinks it to a
 * hundredth of its scale, and Play grows it back over one second, fades it during the next second
 * and destroys it after three.
 */
using UnityEngine;

public class PopupMessage : MonoBehaviour {
  public TextMesh[] tms;
  private Vector3 initialScale;

  void Awake () {
    initialScale = transform.localScale;
    transform.localScale = initialScale / 100.0f;
	foreach(Camera c in Camera.allCameras) {
	  if(c.isOrthoGraphic) {
	    transform.parent = c.transform;
		break;
	  }
	}
	transform.localPosition = new Vector3(0, 0, 8);
  }

  void Start () {
    enabled = false;
  }
   
  public void Play (string text) {
    tms[0].text = text;
    tms[1].text = text;
    iTween.ScaleTo (gameObject, initialScale, 1.0f);
	iTween.FadeTo(gameObject, iTween.Hash("amount", 0f, "time", 1f, "delay", 1f));
    Destroy (gameObject, 3);
  }
}
