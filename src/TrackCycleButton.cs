/*
 * Tap sends CycleTrack this button's direction; per-frame updates are switched off.
 */
using UnityEngine;

public class TrackCycleButton : MonoBehaviour
{
	public TrackController control;
	public bool forward;
	
	void Start() { enabled = false; }
	
	void OnTouchDown() { control.CycleTrack(forward); }
}
