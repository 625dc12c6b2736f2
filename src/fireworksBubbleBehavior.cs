/*
 * Gives its sound a random pitch between 0.8 and 1.2.
 */
using UnityEngine;

public class fireworksBubbleBehavior : MonoBehaviour {
	public AudioSource audioSource;
	
	public virtual void Start (){
		if(audioSource)
			audioSource.pitch = Random.Range(0.8f,1.2f);
	}
}
