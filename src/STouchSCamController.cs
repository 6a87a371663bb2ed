/*
 * Handles only the first touch. On Began it raycasts through one camera and sends OnTouchDown to
 * the hit object; it then sends OnTouchDrag while the touch moves and OnTouchUp when it ends.
 */
using UnityEngine;   

public class STouchSCamController : MonoBehaviour {
	private GameObject managedObject;
	public Camera cam;
	
	private Touch touch;
	private RaycastHit hit;
	private Ray ray;
	
	public LayerMask layerMask;
	private int layerMaskVal;
	public int distance = 100;

	void Awake () {
		print("Mobile Singletouch Singlecam Controller - Enabled");
		Input.multiTouchEnabled = false;
		// The mask value is copied once here, so later changes to layerMask are not seen.
		layerMaskVal = layerMask.value;
	}
	
	void Start () {
		if(!cam) {
			cam = Camera.main;
		}
	}
	 
	void Update () {
		hit = new RaycastHit();
		if(Input.touchCount > 0) {
			touch  = Input.GetTouch(0);
			
			if(touch.phase.Equals(TouchPhase.Ended)||touch.phase.Equals(TouchPhase.Canceled)){
				if(managedObject) {
					managedObject.SendMessage("OnTouchUp");
				}
			}
					
			if(touch.phase.Equals(TouchPhase.Moved)) {
				if (managedObject) {
					managedObject.SendMessage("OnTouchDrag");
				}
			} else if(touch.phase.Equals(TouchPhase.Began)) {
				ray = cam.ScreenPointToRay(touch.position);
				if(Physics.Raycast(ray, out hit, distance, layerMaskVal)){
					managedObject = hit.transform.gameObject;
					managedObject.SendMessage("OnTouchDown");
				}
			}
		}
	}
}
