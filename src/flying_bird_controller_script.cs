/*
 * Orbits a flying bird around the world vertical axis at its starting height, at 70 degrees per
 * second in a random direction. Its model is turned sideways to the branch to match that
 * direction.
 */
using UnityEngine;

public class flying_bird_controller_script : MonoBehaviour {
	
	public AudioSource audioSource;
	
	private float rotateAmount = 70f;
	private Vector3 rotateAroundPoint;
	
	
	public Animation birdAnimation;
	public Transform birdAnimationTransform;
	
	private Transform birdTransform;
	
	public branchController_Script branchScript;
	
	public virtual void Start () {
		
		if(audioSource) {
			audioSource.pitch = Random.Range(0.8f,1.2f);
		}
		
		birdAnimation["fly"].normalizedTime = Random.value;
		
		
		birdAnimation.Play("fly");
		
		birdTransform = transform;

		rotateAroundPoint = new Vector3(0,birdTransform.position.y,0);		
		
		// A coin flip picks the direction; the yaw offset of plus or minus 90 follows the orbit
		// sign.
		if(Random.value >= 0.5f) {
			birdAnimationTransform.rotation = Quaternion.Euler(0,branchScript.GetYRotation() + 90,0);
			rotateAmount *= 1;
		}
		else {
			birdAnimationTransform.rotation = Quaternion.Euler(0,branchScript.GetYRotation() - 90,0);
			rotateAmount *= -1;
		}
	}
	
	public virtual void Update () {
		birdTransform.RotateAround (rotateAroundPoint, Vector3.up, rotateAmount * Time.deltaTime);
	}
}
