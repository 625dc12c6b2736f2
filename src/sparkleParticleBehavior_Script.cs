/*
 * Destroys this object on the first frame it has no child objects left.
 */
using UnityEngine;

public class sparkleParticleBehavior_Script : MonoBehaviour {
	private Transform thisTransform;
	
	public virtual void Start (){
		thisTransform = transform;
	}
	
	public virtual void Update (){
		if(thisTransform.childCount < 1)
			Destroy (gameObject);
	}
}
