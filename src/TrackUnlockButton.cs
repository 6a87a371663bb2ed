/*
 * Unlock panel for the current track: Toggle shows or hides icon, title, frame, lock and this
 * object's collider and renderer together, SetPrice labels the cost, and a tap asks the controller
 * to unlock.
 */
using UnityEngine;

public class TrackUnlockButton : MonoBehaviour 
{
	public TrackController control;
	
	public Renderer icon;
	public Renderer unlockTitle;
	public Renderer frame;
	public Renderer locked;
	
	TextMesh tm;
	
	void Awake() { tm = GetComponent<TextMesh>(); }
	
	void Start() { enabled = false; }
	
	public void Toggle(bool e)
	{
		if (e)
		{
			icon.enabled = true;
			unlockTitle.enabled = true;
			frame.enabled = true;
			
			collider.enabled = true;
			renderer.enabled = true;
			
			locked.enabled = true;
		}
		else
		{
			icon.enabled = false;
			unlockTitle.enabled = false;
			frame.enabled = false;
			
			collider.enabled = false;
			renderer.enabled = false;
			
			locked.enabled = false;
		}
	}
	
	public void SetPrice(int newPrice)
	{
		tm.text = "for " + newPrice;
		// Revealing only when hidden avoids re-toggling a panel that is already shown.
		if (!renderer.enabled) Toggle(true);
	}
	
	void OnTouchDown() { control.UnlockCurrent(); }
}
