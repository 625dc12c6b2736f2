/*
 * Fades this object's material out and destroys the object two seconds after Start.
 */
using UnityEngine;

public class nutLossBehavior_Script : MonoBehaviour {
	
	private float startTime;
	private float lengthOfLife = 2.0f;
	private GameObject thisGameObject;
	private Renderer thisRenderer; 
	
	public virtual void Start (){
		thisGameObject = gameObject;
		thisRenderer = renderer;
		startTime = Time.time;
	}
	
	public virtual void Update (){
		Color fadeColor = thisRenderer.material.color;
		// The lerp parameter is negative, and so clamped to 0, until the last second, so the
		// object stays opaque for one second and then fades linearly; for example, at 1.5 s the
		// alpha is 0.5.
		fadeColor.a = Mathf.Lerp (1,0, Time.time - startTime - lengthOfLife + 1);
		thisRenderer.material.color = fadeColor;
		if(Time.time > startTime + lengthOfLife)
			Destroy (thisGameObject);
	
	}
}
