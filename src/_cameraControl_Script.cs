/*
 * Eases the camera toward a target position every frame, using a separate SmoothDamp per axis
 * whose velocity carries over between frames. SetNewWantedPosition changes the target.
 * SetNewPosition moves the camera at once, and Update then continues easing from there toward the
 * target. SetRotation sets an absolute Euler rotation.
 */
using UnityEngine;

public class _cameraControl_Script : MonoBehaviour {
	public float damping = 0.12f;
	public float maxSpeed = 1000f;
	
	private Transform thisTransform;
	/// <summary>
	/// SmoothDamp reads and updates this velocity by reference; it has to persist across frames for
	/// the easing to be smooth.
	/// </summary>
	private Vector3 curVelocity = Vector3.zero;
	private Vector3 wantedPosition = Vector3.zero;
	private Vector3 newPosition = Vector3.zero;
	
	public virtual void Start () {
		
		// thisTransform is only set here, so the setters need Start to have run first.
		thisTransform = transform;
		
	}
	
	public virtual void Update () {
		// damping is roughly the time taken to reach the target; maxSpeed caps the speed on each
		// axis.
		newPosition.x = Mathf.SmoothDamp (thisTransform.position.x, wantedPosition.x, ref curVelocity.x, damping, maxSpeed);
		newPosition.y = Mathf.SmoothDamp (thisTransform.position.y, wantedPosition.y, ref curVelocity.y, damping, maxSpeed);
		newPosition.z = Mathf.SmoothDamp (thisTransform.position.z, wantedPosition.z, ref curVelocity.z, damping, maxSpeed);
		thisTransform.position = newPosition;
	}
	
	public virtual void SetNewPosition ( Vector3 newPosition  ){
		thisTransform.position = newPosition;
	}
	public virtual void SetNewPosition ( float newX,   float newY,   float newZ  ){
		Vector3 position = thisTransform.position;
		position.x = newX;
		thisTransform.position = position;
		position = thisTransform.position;
		position.y = newY;
		thisTransform.position = position;
		position = thisTransform.position;
		position.z = newZ;
		thisTransform.position = position;
	}
	public virtual void SetNewWantedPosition ( Vector3 newWantedPosition  ){
		wantedPosition = newWantedPosition;
	}
	public virtual void SetNewWantedPosition ( float newX,   float newY,   float newZ  ){
		wantedPosition.x = newX;
		wantedPosition.y = newY;
		wantedPosition.z = newZ;
	}
	public virtual void SetRotation ( Vector3 rot  ){
		thisTransform.rotation = Quaternion.Euler ( rot );
	}
	public virtual void SetRotation ( float x,   float y,   float z  ){
		thisTransform.rotation = Quaternion.Euler ( x,y,z );
	}
}
