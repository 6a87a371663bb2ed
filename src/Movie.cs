using UnityEngine;

/// <summary>
/// Only keeps references to the two audio sources.
/// </summary>
public class Movie : MonoBehaviour {
	public AudioSource intro_mp3;
	public AudioSource outro_mp3;
	// Use this for initialization
	void Start () {
		
	}
}
