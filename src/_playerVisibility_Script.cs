/*
 * Calls PlayerIsInvisible when no camera sees the player's renderer while it is still enabled.
 */
using UnityEngine;

public class _playerVisibility_Script : MonoBehaviour {
	
	public _playerControl_Script playerControlScript;
	
	public virtual void OnBecameVisible () {
		
	}
	
	public virtual void OnBecameInvisible () {
		if(renderer.enabled) {
			playerControlScript.PlayerIsInvisible();
		}
	}
	
}
