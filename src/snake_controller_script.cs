/*
 * Orbits a snake around the world vertical axis at its starting height, at 70 degrees per second.
 * It is squashed on X, and its direction is picked at random.
 */
using UnityEngine;

public class snake_controller_script : MonoBehaviour {
		
	private float rotateAmount = 70f;
	private Vector3 rotateAroundPoint;
		
	public Animation snakeAnimation;
	public Transform snakeAnimationTransform;
	
	private Transform snakeTransform;
	
	public branchController_Script branchScript;
	
	public virtual void Start () {
		
		snakeAnimation["slither"].normalizedTime = Random.value;
		snakeAnimation.Play("slither");
		
		snakeTransform = transform;
		
		snakeTransform.localScale = new Vector3(0.57f,1,1);
		
		rotateAroundPoint = new Vector3(0,snakeTransform.position.y,0);		
		
		if(Random.value >= 0.5f) {
			snakeTransform.rotation = Quaternion.Euler(0,branchScript.GetYRotation(),0);
			rotateAmount *= 1;
		}
		else {
			// The negative direction pairs with a 180 degree roll about Z, turning the model to
			// match.
			snakeTransform.rotation = Quaternion.Euler(0,branchScript.GetYRotation(),180);
			rotateAmount *= -1;
		}
	}
	
	public virtual void Update () {
		snakeTransform.RotateAround (rotateAroundPoint, Vector3.up, rotateAmount * Time.deltaTime);
	}
}
