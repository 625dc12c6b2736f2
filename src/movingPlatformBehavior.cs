/*
 * Moves a platform up and down at 2 units per second, between 1.5 below and 2 above its placed
 * height, and turns around at each limit. Start gives the sound a random pitch, places the
 * platform at a random height in that band and picks a random first direction. PlaySoundEffect
 * replays the sound from the start.
 */
using UnityEngine;

public class movingPlatformBehavior : MonoBehaviour {
	public AudioSource audioSource;
	
	private float lowYPos = -1.5f, highYPos = 2.0f, originalYPos;
	private bool movingUp = true;
	private float moveSpeed = 2.0f;
	private Transform thisTransform;
	
	public virtual void Start (){
		if(audioSource)
			audioSource.pitch = Random.Range(0.7f,1.3f);
		thisTransform = transform;
		originalYPos = thisTransform.position.y;
		Vector3 startPosition = thisTransform.position;
		// originalYPos is recorded before this random offset, so the band stays anchored to the
		// placed height; for example, a platform placed at y 10 moves between 8.5 and 12.
		startPosition.y = originalYPos + Random.Range (lowYPos, highYPos);
		thisTransform.position = startPosition;
		if(Random.value < 0.5f)
			movingUp = true;
		else
			movingUp = false;
	}
	
	public virtual void Update (){
		if(movingUp)
		{
			Vector3 newPos = thisTransform.position;
			newPos.y += moveSpeed * Time.deltaTime;
			thisTransform.position = newPos;
			// An overshoot past a limit is clamped back to the limit before the direction flips,
			// so the platform never drifts out of the band.
			if(thisTransform.position.y > originalYPos + highYPos)
			{
				newPos = thisTransform.position;
				newPos.y = originalYPos + highYPos;
				thisTransform.position = newPos;
				movingUp = false;
			}
		}
		else //if moving down
		{
			Vector3 newPos = thisTransform.position;
			newPos.y -= moveSpeed * Time.deltaTime;
			thisTransform.position = newPos;
			if(thisTransform.position.y < originalYPos + lowYPos)
			{
				newPos = thisTransform.position;
				newPos.y = originalYPos + lowYPos;
				thisTransform.position = newPos;
				movingUp = true;
			}
		}
	}
	
	public virtual void PlaySoundEffect (){
		if(audioSource)
		{
			audioSource.time = 0;
			audioSource.Play ();
		}
	}
}
