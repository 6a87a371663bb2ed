/*
 * Builds the player from an animal model and a rider model placed at the same spot, and drives
 * their shared animations and a blinking effect. Init must run first, since every other method
 * uses the two instances and the renderer list that Init collects.
 */
using UnityEngine;

public class TarzanModel : MonoBehaviour {
  public GameObject animal;
  public GameObject tarzan;
  private AnimalType animalType;
  private Renderer[] renderers;
  private int blinksRemaining;

  public void Init () {
    animal = Instantiate(GameContent.getPlayerAnimal()) as GameObject;
    animal.transform.parent = transform;
	animal.name = "Tarzan_animal";
    animal.transform.localPosition = new Vector3(0, GameContent.getYpos(), -3);
    animal.transform.localEulerAngles = new Vector3(0, 0, 0);
    
    tarzan = Instantiate(GameContent.getPlayerTarzan()) as GameObject;
    tarzan.transform.parent = transform;
	tarzan.name = "Tarzan_tarzan";
    tarzan.transform.localPosition = new Vector3(0, GameContent.getYpos(), -3);
    tarzan.transform.localEulerAngles = new Vector3(0, 0, 0);

	// Find ALL renderers to perform the blinking effect.
    renderers = transform.parent.parent.GetComponentsInChildren<Renderer>();
    enabled = false;
  }

  // Toggles all renderers on and off until the blinking is over.
  private void ToggleRenderers () {
    // Example: BlinkFor(1) sets 5, so the renderers toggle at 0.2, 0.4, 0.6 and 0.8 seconds, and
    // all are switched back on at 1.0.
    if((--blinksRemaining) <= 0) {
      foreach (Renderer r in renderers) r.enabled = true;
    } else {
      foreach (Renderer r in renderers) r.enabled = !r.enabled;
      Invoke ("ToggleRenderers", 0.2f);
    }
  }

  public void BlinkFor(int sec) {
    // Cancelling first stops a new blink from running alongside an earlier one.
    CancelInvoke("ToggleRenderers");
    blinksRemaining = sec * 5;
    Invoke ("ToggleRenderers", 0.2f);
  }
  
  public void Disappear() {
    CancelInvoke("ToggleRenderers");
    foreach (Renderer r in renderers) r.enabled = false;
  }

  public float PlayAnimation (string str) {
    // The indexer yields null when the animal has no state of that name, and the method then
    // returns 0. The rider plays the animation only if it has that state too.
    if (animal.animation[str] != null) {
      if (tarzan.animation[str] != null)  {
        tarzan.animation.CrossFade(str);
      }
      animal.animation.CrossFade(str);
      float ret = animal.animation[str].length;
      //to always return back to the "walk" animation
      PlayWalk();
      return ret;
    }
    return 0;
  }
  
  // Pauses and resumes all timers of the model's animations.
  public void Pause (bool e) {
    float speed;
    // Resuming sets every state to speed 1 rather than restoring any earlier speeds.
    if (e) {
      speed = 0.0f;
    } else {
      speed = 1.0f;
    }
    foreach (AnimationState st in animal.animation) st.speed = speed;
    foreach (AnimationState st in tarzan.animation) st.speed = speed;
  }

  // Performs looping animation
  private void PlayWalk() {
    animal.animation.PlayQueued ("walk");
	tarzan.animation.PlayQueued("walk");
  }

  // Stops running animation.
  public void StopAnimation () {
    tarzan.animation.Stop();
    animal.animation.Stop();
  }
}
