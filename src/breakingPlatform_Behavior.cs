using UnityEngine;

/// <summary>
/// Planks stay frozen (kinematic, no gravity) until a break releases them; after that the object is
/// destroyed lifeSpan seconds later.
/// </summary>
public class breakingPlatform_Behavior : MonoBehaviour {
	public AudioSource audioSource;
	
	private float startTime;
	private float lifeSpan = 3.0f; //time until object is removed, in seconds
	private bool isBreaking;
	
	
	public Rigidbody[] plankRigidbody;
	private int i;
	private Collider colliderComponent;

	public virtual void Start (){
		if(audioSource)
			audioSource.pitch = Random.Range(0.7f,1.3f);
		isBreaking = false;
		for(i=0;i<plankRigidbody.Length;i++)
		{
			plankRigidbody[i].isKinematic = true;
			plankRigidbody[i].useGravity = false;
		}
	}
	
	public virtual void Update (){
		//if currently breaking, and time elapsed is greater than lifespan
		if(isBreaking && Time.time - startTime > lifeSpan)
			Destroy (gameObject);
	}
	
	/// <summary>
	/// Starts the break: the planks fall, the sound plays, and the platform no longer catches the
	/// player.
	/// </summary>
	public virtual void BreakPlatform (){
		isBreaking = true;
		startTime = Time.time;
		for(i=0;i<plankRigidbody.Length;i++)
		{
			plankRigidbody[i].isKinematic = false;
			plankRigidbody[i].useGravity = true;
		}
		if(audioSource)
			audioSource.Play ();
		colliderComponent = (Collider)gameObject.GetComponent (typeof(Collider));
		if(colliderComponent)
			colliderComponent.enabled = false;
	}

}
