/*
 * Drives one branch: a damped wobble about x with a burst of leaf particles and a sound, plus
 * setters that swap the materials of the branch, leaf ball, particles and platform leaves.
 * StartBobbing stamps the start time. Update then sets the rotation each frame from GetBobDegree,
 * which ends the wobble itself by calling StopBobbing once time runs out. yRotation is stored
 * separately so the wobble and the reset both keep the branch's facing. An item name can also be
 * stored and read back.
 */
using UnityEngine;

public class branchController_Script : MonoBehaviour {
	public GameObject branchObj;
	public GameObject leavesObj;
	public AudioSource audioSource;
	public GameObject platformLeavesObject;
	public ParticleEmitter[] leafEmitter;
	public float bobStrength = 7.0f;
	private float bobStartTime;
	private bool isBobbing;
	private Transform thisTransform;
	private float yRotation;
	private float xRotation;
	private float bobMaxDegree = 5.0f;
	private float bobLengthTime = 0.30f;
	private bool branchHasItem;
	private string branchItemName;
	private int i;
	
	public virtual void Awake (){
		// A random pitch from 0.5 to 1.5 makes repeated branch sounds differ.
		if(audioSource)
			audioSource.pitch = Random.Range(0.5f,1.5f);
		
		bobStartTime = 0;
		isBobbing = false;
		thisTransform = transform;
		branchHasItem = false;
		branchItemName = "";
		// Continuous emission is switched off; StartBobbing fires one-off bursts with Emit
		// instead.
		foreach(ParticleEmitter emitter in leafEmitter)
			emitter.emit = false;
	
	}
	
	public virtual void Update (){
		if(isBobbing)
			thisTransform.rotation = Quaternion.Euler (GetBobDegree (Time.time - bobStartTime), yRotation, 0);
	}
	
	public virtual float GetBobDegree ( float elapsedTime  ){
		if(elapsedTime < 0)
			elapsedTime = 0;
		// A sine wave scaled by bobStrength is damped by 1/(t^4+1). At t = 1 s the peak is halved
		// to 3.5 degrees. After 6 * bobLengthTime (1.8 s) the wobble stops.
		if(elapsedTime < 6 * bobLengthTime)
				xRotation = bobStrength * Mathf.Sin (10* elapsedTime / (bobLengthTime * Mathf.PI)) * (1 / (Mathf.Pow (elapsedTime, 4) + 1));
				else
				{
					xRotation = 0;
					StopBobbing ();
				}
		return xRotation;
	}
	
	public virtual void StartBobbing (){
		bobStartTime = Time.time;
		isBobbing = true;
		foreach(ParticleEmitter emitter in leafEmitter)
			emitter.Emit();
		if(audioSource)
		{
			// The sound is rewound so every new bob plays it from the start.
			audioSource.time = 0;
			audioSource.Play ();
		}
		
	}
	
	public virtual void StopBobbing (){
		isBobbing = false;
		bobStartTime = 0;
		xRotation = 0;
		// The rotation returns to upright on x but keeps the stored y facing.
		thisTransform.rotation = Quaternion.Euler (xRotation, yRotation, 0);
	}
	
	public virtual void SetYRotation ( float yRot  ){
		yRotation = yRot;
	
	}
	
	public virtual float GetYRotation (){
		return yRotation;	
	}
	
	public virtual void SetItem ( string itemName  ){
		branchHasItem = true;
		branchItemName = itemName;
	}
	
	public virtual string GetItem (){
		return branchItemName;
	}
	
	public virtual GameObject GetBranchObject (){
		return branchObj;
	}
	
	public virtual GameObject GetLeavesObject (){
		return leavesObj;
	}
	
	public virtual void SetLeavesBallMaterial ( Material newMaterial  ){
		if(leavesObj)
			leavesObj.renderer.material = newMaterial;
	}
	
	public virtual void SetBranchMaterial ( Material newMaterial  ){
		if(branchObj)
			branchObj.renderer.material = newMaterial;
	}
	
	public virtual void SetLeavesParticleMaterial ( Material newMaterial  ){
		foreach(ParticleEmitter emitter in leafEmitter)
			emitter.renderer.material = newMaterial;
	}
	
	public virtual void SetPlatformLeavesMaterial ( Material newMaterial  ){
		if(platformLeavesObject)
		{
			Material[] newMaterials;
			// Fills an array the size of the renderer's slot count with the same material in every
			// slot, then assigns it in one step.
			newMaterials = new Material[platformLeavesObject.renderer.materials.Length];
			for(i=0; i < platformLeavesObject.renderer.materials.Length; i++)
				newMaterials[i] = newMaterial;
			platformLeavesObject.renderer.materials = newMaterials;
		}
	}
}
