/*
 * Routes each finger's touch to the object under it through one camera, using a fingerId-to-object
 * table. The object gets TouchDown on Began, TouchMove on movement and TouchUp on end or cancel.
 * Purge releases every held object on the next frame.
 */
using UnityEngine;   
using System.Collections;

public class MTouchSCamController : MonoBehaviour {

	private GameObject managedObject;
	private Touch[] touches;
	private Touch touch;
	private RaycastHit hit;
	private Ray ray;
	private Hashtable managedTouches;
	
	private bool willPurge;

	public Camera mainCam;
	
	public LayerMask layerMask;
	
	public int distance = 100;

	void Start () {
		print("Mobile Multitouch Singlecam Controller - Enabled");
		// If no camera is set, Camera.main is used and the ray reaches its far clip plane.
		if(!mainCam){
			mainCam=Camera.main;
			distance=(int)(mainCam.farClipPlane);
			Debug.LogError("MTSC Control - NO CAMERAS");
		}
		managedTouches = new Hashtable();
		Input.multiTouchEnabled = true;	
	}
	 
	void Update () {
		hit = new RaycastHit();
		touches = Input.touches;
		// A pending purge sends TouchUp to all held objects, clears them and skips this frame's
		// touches.
		if(willPurge){
			foreach(GameObject g in managedTouches.Values){
				if(g) g.SendMessage("TouchUp");	
			}
			managedTouches.Clear();
			willPurge=false;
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
				managedObject = (GameObject)managedTouches[t.fingerId];
				if (managedObject) {
					managedObject.SendMessage("TouchMove",t.position);
				}
			}else if(t.phase.Equals(TouchPhase.Began)) {
				ray = mainCam.ScreenPointToRay(t.position);
				if(Physics.Raycast(ray, out hit, distance, layerMask)){
					managedObject = hit.transform.gameObject;
					// A finger landing on an object another finger holds is not tracked.
					if(!managedTouches.ContainsValue(managedObject)){	
						managedObject.SendMessage("TouchDown",t.position);
						managedTouches.Add(t.fingerId, managedObject);
					}
				} 
			}
		}
	}
	
	public void Purge(){
		willPurge=true;
	}
}
