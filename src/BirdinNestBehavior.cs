/*
 * Turns a nested bird between 0 and 180 degrees of local yaw depending on which side of its
 * branch's Y rotation the player's angle lies. Each turn eases over 0.2 seconds. Between
 * StartSquawking and StopSquawking calls, it also plays a squawk animation at random intervals.
 */
using UnityEngine;

public class BirdinNestBehavior : MonoBehaviour {

	public AudioSource audioSource;

	private bool isRotating = false;
	private float rotTarget;
	private float rotSource;
	private float curRotation;
	private float rotStartTime;
	private float rotTimeLength = 0.2f;

	private GameObject playerObj;
	private _playerControl_Script playerControlScript;
	
	public Animation birdAnimation;
	
	private bool isSquawking = false;
	
	public branchController_Script branchControlScript;
	
	private float nextSquawkTime;

	public Transform birdTransform;

	public virtual void Start () {
		if(audioSource) {
			audioSource.pitch = Random.Range(0.8f,1.2f);
			// Starts the clip at a random offset of up to one second.
			audioSource.time = Random.value;
			
			audioSource.Play();
			
		}
		
		playerObj = GameObject.FindWithTag("Player");
		// Requires an object tagged Player that carries _playerControl_Script; otherwise this line
		// throws.
		playerControlScript = (_playerControl_Script) playerObj.GetComponent(typeof(_playerControl_Script));
		
		birdAnimation["idle"].normalizedTime = Random.value;
		birdAnimation.Play("idle");

		isSquawking = false;
		
		
		curRotation = 0;
	}
	
	public virtual void Update () {
		
		if(!isRotating) {
			// Handles wrap-around: with the player at 350 and the branch at 10, the difference is
			// 340, so the target is 180. Without this branch the target would be 0.
			if(Mathf.Abs(playerControlScript.GetPlayerAngle() - branchControlScript.GetYRotation()) >= 180) {
				if(playerControlScript.GetPlayerAngle() > branchControlScript.GetYRotation()) {
					rotTarget = 180;
				}
				else {
					rotTarget = 0;
				} 
			}
			else {
				if(playerControlScript.GetPlayerAngle() < branchControlScript.GetYRotation()) {
					rotTarget = 180;
				}
				else {
					rotTarget = 0;
				}
			}
			
			// Each turn starts from wherever the last one ended.
			rotSource = curRotation;
			
			isRotating = true;
			
			rotStartTime = Time.time;
		}
		
		if(isRotating) {
			
			// Mathf.Lerp clamps the fraction to 1, so overshooting time cannot pass the target.
			curRotation = Mathf.Lerp(rotSource, rotTarget, (Time.time - rotStartTime)/rotTimeLength);
			
			birdTransform.localRotation = Quaternion.Euler(0,curRotation,0);
			
			// Clearing isRotating makes the next Update start a new turn, so the target is
			// re-checked about every 0.2 seconds.
			if(Time.time - rotStartTime > rotTimeLength) {
				curRotation = rotTarget;
				isRotating = false;
				
				birdTransform.localRotation = Quaternion.Euler(0,curRotation,0);
			}	
		}
		
		
		
		if(isSquawking) {
			if(Time.time > nextSquawkTime) {
				birdAnimation.CrossFade("squawk");
				birdAnimation.CrossFadeQueued("idle");
				
				nextSquawkTime = Time.time + Random.Range(2.5f,5.5f);
			}
		}
	}
	
	public virtual void StartSquawking() {
		isSquawking = true;
		// Delays the first squawk by 2.5 to 5.5 seconds.
		nextSquawkTime = Time.time + Random.Range(2.5f,5.5f);
	}
	
	public virtual void StopSquawking() {
		isSquawking = false;
	}
}
