/*
 * Routes each finger's touch to the object it first lands on, trying the UI camera before the main
 * camera. A finger is mapped to its object on Began. That object then gets TouchMove as the finger
 * moves and TouchUp when the touch ends or is cancelled. Purge sends TouchUp to every held object
 * on the next frame and forgets them.
 */
using UnityEngine;   
using System.Collections;
  
public class MTouchMCamController : MonoBehaviour {

	private GameObject managedObject;
	private Touch[] touches;
	private Touch touch;
	private RaycastHit hit;
	private Ray ray;
	/// <summary>
	/// Maps fingerId to GameObject; a finger is only stored if its Began ray hit something.
	/// </summary>
	private Hashtable managedTouches;
	
	private bool willPurge;

	public Camera mainCam;
	public Camera uiCam;
	
	public LayerMask layerMask;
	public LayerMask uiLayerMask;
	
	public int distance = 100;
	public int uiDistance = 10;

	void Start () {
		print("Mobile Multitouch Multicam Controller - Enabled");
		// Without an assigned main camera, both cameras become Camera.main and both ray lengths
		// become its far clip plane.
		if(!mainCam){
			mainCam=uiCam=Camera.main;
			distance=uiDistance=(int)(mainCam.farClipPlane);
			Debug.LogError("MTMC Control - NO CAMERAS");
		}
		managedTouches = new Hashtable();
		Input.multiTouchEnabled = true;	
	}
	 
	void Update () {
		hit = new RaycastHit();
		touches = Input.touches;
		if(willPurge){
			foreach(GameObject g in managedTouches.Values){
				if(g) g.SendMessage("TouchUp");	
			}
			managedTouches.Clear();
			willPurge=false;
			// The purge frame ignores that frame's touches altogether.
			return;
		}
		foreach(Touch t in touches){
			if(t.phase.Equals(TouchPhase.Ended)||t.phase.Equals(TouchPhase.Canceled)){
				if(managedTouches.ContainsKey(t.fingerId)){
					managedObject = (GameObject)managedTouches[t.fingerId];
					if(managedObject) managedObject.SendMessage("TouchUp");
					managedTouches.Remove(t.fingerId);	
				}
			} else if(t.phase.Equals(TouchPhase.Moved)) {
				// A Hashtable yields null for an untracked finger, so moves from fingers that hit
				// nothing are dropped.
				managedObject = (GameObject)managedTouches[t.fingerId];
				if (managedObject) {
					managedObject.SendMessage("TouchMove",t.position);
				}
			}else if(t.phase.Equals(TouchPhase.Began)) {
				ray = uiCam.ScreenPointToRay(t.position);
				if(Physics.Raycast(ray, out hit, uiDistance, uiLayerMask)){				
					managedObject = hit.transform.gameObject;
					// An object already held by another finger gets no second TouchDown, and the
					// new finger stays untracked.
					if(!managedTouches.ContainsValue(managedObject)){	
						managedObject.SendMessage("TouchDown",t.position);
						managedTouches.Add(t.fingerId, managedObject);
					}
				} else {	
					ray = mainCam.ScreenPointToRay(t.position);
					if(Physics.Raycast(ray, out hit, distance, layerMask)){
						managedObject = hit.transform.gameObject;
						if(!managedTouches.ContainsValue(managedObject)){	
							managedObject.SendMessage("TouchDown",t.position);
							managedTouches.Add(t.fingerId, managedObject);
						}
					}
					
				}
			}
		}
	}
	
	public void Purge(){
		willPurge=true;
	}
}  
