/*
 * Applies the given bark and leaves materials to the tree top's trunk and leaves renderers; both
 * objects must be assigned.
 */
using UnityEngine;

public class tree_top_for_lite_version_behavior : MonoBehaviour {
	public GameObject trunkObject;
	public GameObject leavesObject;
	public virtual void SetMaterials ( Material barkMaterial,   Material leavesMaterial  ){
		trunkObject.renderer.material = barkMaterial;
		leavesObject.renderer.material = leavesMaterial;
	
	}
}
