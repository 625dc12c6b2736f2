/*
 * Runs a short fireworks show and destroys itself after 3.5 seconds. Sparks emit for the first 3
 * seconds. While fireworks are on, a fireworks prefab is spawned every 0.3 to 0.6 seconds at a
 * random point within ±12 (twice treeSectionRadius) on each axis. In x and z that range is around
 * the world origin; in y it is around the target's height. SetParticleModes can turn either effect
 * off, and SetTargetTransform changes which object the height follows.
 */
using UnityEngine;

public class fireworks_ring_behavior : MonoBehaviour {
	public ParticleEmitter[] sparkParticles;
	public GameObject fireworksParticles;
	private float startTime;
	private float sparkParticleEmissionLength = 3.0f;
	private float totalLifeSpan = 3.5f;
	private bool emittingSparks;
	private bool emittingFireworks;
	private int i;
	private Vector3 fireworkLowerRange;
	private Vector3 fireworkUpperRange;
	private float treeSectionRadius = 6.0f;
	private Vector3 nextLocation;
	private float nextFireworkTime;
	private Transform targetTransform;
	
	public virtual void Awake (){
		fireworkLowerRange = new Vector3(-2 * treeSectionRadius, -2 * treeSectionRadius, -2 * treeSectionRadius);
		fireworkUpperRange = new Vector3( 2 * treeSectionRadius, 2 * treeSectionRadius,  2 * treeSectionRadius);
		
		startTime = Time.time;
		nextFireworkTime = Time.time; //start shooting out fireworks right away
		emittingSparks = true;
		emittingFireworks = true;
		
		targetTransform = transform;
	}
	
	public virtual void Update (){
		if(emittingSparks && Time.time - startTime > sparkParticleEmissionLength)
		{
			emittingSparks = false;
			for(i=0; i< sparkParticles.Length; i++)
				sparkParticles[i].emit = false;
		}
		if(emittingFireworks && Time.time > nextFireworkTime)
		{
			nextLocation.x = Random.Range (fireworkLowerRange.x, fireworkUpperRange.x);
			// When |x| is under 6, z is forced into -12 to -6 or 6 to 12, so no firework lands
			// within 6 units of the centre on both x and z. For example, x = 3 forces one of those
			// z bands.
			if(Mathf.Abs(nextLocation.x) < treeSectionRadius)
				if(Random.value > 0.5f)	//must go up or down
					nextLocation.z = Random.Range (fireworkLowerRange.z, fireworkLowerRange.z * 0.5f);
				else
					nextLocation.z = Random.Range (fireworkUpperRange.z * 0.5f, fireworkUpperRange.z);
			else
				nextLocation.z = Random.Range (fireworkLowerRange.z, fireworkUpperRange.z);
			// Only y follows the target; x and z stay absolute world coordinates.
			nextLocation.y = Random.Range (fireworkLowerRange.y, fireworkUpperRange.y) + targetTransform.position.y;
			Instantiate (fireworksParticles, nextLocation, Quaternion.identity);
			nextFireworkTime = Time.time + Random.Range (0.3f, 0.6f);
	
		}
		// The lifetime check runs whatever the mode flags are.
		if(Time.time - startTime > totalLifeSpan)
			Destroy (gameObject);
	}
	
	public virtual void SetParticleModes ( bool sparks,   bool fireworks  ){
		emittingSparks = sparks;
		emittingFireworks = fireworks;
		for(i=0; i< sparkParticles.Length; i++)
			sparkParticles[i].emit = sparks;
	}
	
	public virtual void SetTargetTransform ( Transform targetTrans  ){
		targetTransform = targetTrans;
	}


}
