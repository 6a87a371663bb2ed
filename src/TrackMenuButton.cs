/*
 * Tap schedules the TrackController method named in methodToCall, looked up by name.
 */
using UnityEngine;

public class TrackMenuButton : MonoBehaviour 
{
	public TrackController control;
	public string methodToCall;
	
	void Awake() { enabled = false; }
	
	void OnTouchDown() { control.Invoke(methodToCall, 0.0f); }
}
