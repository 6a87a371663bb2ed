/*
 * Holds the game's audio sources. Awake applies the global music volume, sound volume and mute
 * setting, then starts the background music. The Play methods fire one-shot effects, and
 * InitForAnimal starts the running loop for the chosen animal.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {
  public AudioSource BGM;
  public AudioSource crash;
  public AudioSource collect;
  public AudioSource collectOther;
  public AudioSource run;
  public AudioSource jump;
  public AudioClip[] animalClips;

  void Awake () {
    BGM.volume = GlobalOptions.musicVolume;
    float volume = GlobalOptions.soundVolume;
    crash.volume = volume;
    collect.volume = volume;
	collectOther.volume = volume;
    run.volume = volume;
	jump.volume = volume;
	
    // Muting leaves the volumes as set, so unmuting later restores the configured levels.
    if (GlobalOptions.muted) {
      BGM.mute = true;
      crash.mute = true;
      collect.mute = true;
      collectOther.mute = true;
      run.mute = true;
      jump.mute = true;
    }
    BGM.Play ();
    enabled = false;
  }

  public void InitForAnimal(AnimalType type) {
	// animalClips needs at least three entries: ARMADILO, HIPO and RHINO share clip 2, GORILLA
	// uses clip 1, and VULTURE and any other value use clip 0.
	switch(type) {
	  case AnimalType.ARMADILO:
		run.clip = animalClips[2];
		break;
	  case AnimalType.GORILLA:
		run.clip = animalClips[1];
		break;
	  case AnimalType.HIPO:
		run.clip = animalClips[2];
		break;
	  case AnimalType.RHINO:
		run.clip = animalClips[2];
		break;
	  case AnimalType.VULTURE:
		run.clip = animalClips[0];
		break;
	  default:
		run.clip = animalClips[0];
		break;
	}
	run.Play();
  }

  public void PlayJump() {
	jump.Play();
  }

  /// <summary>
  /// True plays the coin sound; false plays the sound for other pickups.
  /// </summary>
  public void PlayCollect(bool coin) {
	if(coin) {
      collect.Play();
	} else {
	  collectOther.Play();
	}
  }
  
  public void PlayCrash () {
    crash.Play ();
  }

  /// <summary>
  /// True unmutes every source and false mutes them.
  /// </summary>
  public void Mute (bool m) {
    if (m) {
      BGM.mute = false;
      crash.mute = false;
      collect.mute = false;
      collectOther.mute = false;
      run.mute = false;
      jump.mute = false;
    }
    else {
      BGM.mute = true;
      crash.mute = true;
      collect.mute = true;
      collectOther.mute = true;
      run.mute = true;
      jump.mute = true;
    }
  }
}
