/*
 * Starts both music sources together and keeps this object alive across scene loads.
 */
using UnityEngine;

public class Music : MonoBehaviour {
	public AudioSource game;
	public AudioSource menu;
	// Use this for initialization

	void Start () {
		DontDestroyOnLoad(gameObject);
		game.Play();
		menu.Play();
	}
}
