/*
 * Turns the halo to face the main camera every frame while its renderer is visible to some camera.
 * The camera is found by the MainCamera tag in Start.
 */
using UnityEngine;

public class halo_behavior : MonoBehaviour {
	
	private Transform haloTransform;
	private Transform mainCameraTransform;
	private Renderer thisRenderer;
	private bool nutIsVisible;
	
	public virtual void Start (){
		thisRenderer = renderer;
		GameObject mainCamObj = GameObject.FindWithTag ("MainCamera");
		mainCameraTransform = mainCamObj.transform;
		haloTransform = transform;
		// Starts true so the halo faces the camera before any visibility callback arrives.
		nutIsVisible = true;
	}
	
	public virtual void Update (){
		if(nutIsVisible)
			haloTransform.LookAt (mainCameraTransform, Vector3.up);
	}
	
	public virtual void OnBecameVisible (){
		nutIsVisible = true;
	}
	
	public virtual void OnBecameInvisible (){
		nutIsVisible = false;
	}
}
