/*
 * Hides scene changes behind a plane attached to the camera. Awake builds the plane, Start fades
 * it out of view and hides it, and FadeOutAndLoad makes it opaque through iTween and then loads
 * the requested scene when the tween completes.
 */
using UnityEngine;

public class SceneFade : MonoBehaviour 
{
	
	public Camera cam;
	public Material faderMaterial;

	public float fadeInTime = 1f;
	public float fadeOutTime = 1f;
	
	private GameObject curtain;
	private string newScene;
	private int newSceneNum;
	
	void Awake()
	{
		if(!cam){
			cam = Camera.main;	
		}
		curtain = GameObject.CreatePrimitive(PrimitiveType.Plane);
		curtain.transform.parent = cam.transform;
		curtain.layer = cam.gameObject.layer;
		curtain.transform.localScale = Vector3.one*5;
		curtain.name = "FaderPlane";
		curtain.transform.localRotation = Quaternion.Euler(new Vector3(90,-90,90));
		// Placed just past the near clip plane so it sits in front of everything the camera
		// renders.
		curtain.transform.localPosition = new Vector3(0,0,cam.nearClipPlane+0.001f);
		curtain.renderer.material = faderMaterial;
		curtain.layer = cam.gameObject.layer;
	}
	
	void Start()
	{
		enabled = false;
		FadeIn();
	}
	
	void Disable()
	{
		curtain.collider.enabled = false;
		curtain.renderer.enabled = false;
		enabled = false;
	}
	
	public void FadeOut()
	{
		// The collider is on while the curtain shows, so raycasts that include its layer hit the
		// curtain.
		curtain.collider.enabled = true;
		curtain.renderer.enabled = true;
		enabled = true;
		iTween.FadeTo(curtain,1,fadeOutTime);
	}
	
	public void FadeIn()
	{
		if (fadeInTime != 0)
		{
			iTween.FadeTo(curtain,0,fadeInTime);
			// Disable runs 0.1 s after the tween should finish and hides the plane and its
			// collider.
			Invoke("Disable", fadeInTime + 0.1f);
		}
		else
		{
			Color c = curtain.renderer.material.color;
			c.a = 0;
			curtain.renderer.material.color = c;
			Disable();
		}
	}
	
	public void FadeOutAndLoad(string sceneName)
	{
		if (fadeOutTime != 0)
		{
			curtain.collider.enabled = true;
			curtain.renderer.enabled = true;
			
			newScene = sceneName;
			
			// iTween calls LoadScene on this object when the fade completes; with a zero fade time
			// the scene loads at once.
			iTween.FadeTo(curtain,iTween.Hash("amount",1f,"time",fadeOutTime,"oncompletetarget",gameObject,"oncomplete","LoadScene"));	
		}
		else
		{
			Application.LoadLevel(sceneName);
		}
	}
	
	public void FadeOutAndLoad(int sceneNum)
	{
		if (fadeOutTime != 0)
		{
			curtain.collider.enabled = true;
			curtain.renderer.enabled = true;
			
			newSceneNum = sceneNum;
			
			iTween.FadeTo(curtain,iTween.Hash("amount",1f,"time",fadeOutTime,"oncompletetarget",gameObject,"oncomplete","LoadSceneByNum"));	
		}
		else
		{
			Application.LoadLevel(sceneNum);
		}
	}
	
	private void LoadScene()
	{
		Application.LoadLevel(newScene);
	}
	
	private void LoadSceneByNum()
	{
		Application.LoadLevel(newSceneNum);
	}
}
