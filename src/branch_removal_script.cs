/*
 * Removes level pieces as this trigger passes them. Objects tagged Branch, Platform, Enemy,
 * LevelDetailObject, Nut or Trampoline are destroyed when they enter. A trunk is destroyed when it
 * exits, but only if this object is then more than one tree section height above it. Awake reads
 * that height from the _levelControl_Script on the object named __LevelControl.
 */
using UnityEngine;

public class branch_removal_script : MonoBehaviour {
	private Transform thisTransform;
	private float treeSectionHeight;
	public virtual void Awake (){
		thisTransform = transform;
		GameObject levelControlObj = GameObject.Find ("__LevelControl");
		_levelControl_Script levelControlComponent = (_levelControl_Script)levelControlObj.GetComponent ("_levelControl_Script");
		treeSectionHeight = levelControlComponent.GetTreeSectionHeight ();
	}
	
	public virtual void OnTriggerEnter ( Collider hit  ){
		if(hit.transform.tag == "Branch" 
			|| hit.transform.tag == "Platform"
			|| hit.transform.tag == "Enemy"
			|| hit.transform.tag == "LevelDetailObject"
			|| hit.transform.tag == "Nut"
			|| hit.transform.tag == "Trampoline")
			Destroy (hit.gameObject);
	}
	
	public virtual void OnTriggerExit ( Collider hit  ){
		// For example, with a section height of 10 and a trunk at y 20, the trunk is removed only
		// if this object is above y 30 when it exits.
		if(hit.transform.tag == "Trunk")
			if(thisTransform.position.y > hit.transform.position.y + treeSectionHeight)
				Destroy (hit.gameObject);
	}
}
