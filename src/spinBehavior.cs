/*
 * Spins the object about y at rotationSpeed degrees per second while it is active. If it has a
 * renderer, it also spins only while that renderer is visible.
 */
using UnityEngine;

public class spinBehavior : MonoBehaviour {
	public float rotationSpeed = 180.0f;
	
	private float yRot;
	private Transform thisTransform;
	private GameObject thisGameObject;
	private bool enableSpin;
	
	public virtual void Start (){
		yRot = 0;
		thisTransform = transform;
		thisGameObject = gameObject;
		// Objects without a renderer get no visibility callbacks, so they are set to spin from the
		// start and nothing here turns it off.
		if(gameObject.GetComponent (typeof(Renderer)))
			if(renderer.isVisible)
				enableSpin = true;
			else
				enableSpin = false;
		else
			enableSpin = true;
	}
	
	public virtual void Update (){
		if(enableSpin && thisGameObject.active)
		{
			yRot += rotationSpeed * Time.deltaTime;
			thisTransform.rotation = Quaternion.Euler (0, yRot, 0);
		}
	}
	
	/// <summary>
	/// yRot is never wrapped, so the returned angle can exceed 360.
	/// </summary>
	public virtual float GetAngle (){
		return yRot;
	}
	
	public virtual void OnBecameVisible (){
		enableSpin = true;
	}
	
	public virtual void OnBecameInvisible (){
		enableSpin = false;
	}
}
