/*
 * Spins a nut about y at 180 degrees per second and switches its look for special modes.
 * SetSpecialMode picks the nut material and sets the halo, lightning sphere and invincible
 * particles for BLUESHIELD, REDSHIELD, INVINCIBLE or LIGHTNING. Any other name restores the
 * default look, and GetSpecialMode then returns an empty string.
 */
using UnityEngine;

public class nutBehavior_Script : MonoBehaviour {
	
	private Transform thisTransform;
	private float yRot;
	private float rotationSpeed = 180.0f;
	/// <summary>
	/// This is null until SetSpecialMode is first called.
	/// </summary>
	private string specialModeNut;
	
	public GameObject haloObject;
	public Material defaultMaterial;
	public Material defaultHaloMaterial;
	public Material blueShieldMaterial;
	public Material blueHaloMaterial;
	public Material redShieldMaterial;
	public Material redHaloMaterial;
	public Material invincibleMaterial;
	public particleChildrenActivatorScript invincibleParticles;
	public Material lightningMaterial;
	public GameObject lightningSphere;
	
	public virtual void Start (){
		yRot = 0;
		thisTransform = transform;
	}
	
	public virtual void Update (){
		yRot += rotationSpeed * Time.deltaTime;
		thisTransform.rotation = Quaternion.Euler (0, yRot, 0);
	}
	
	/// <summary>
	/// Every branch sets all three extras (halo, lightning sphere and particles), so switching from
	/// any earlier mode leaves none of them in the old state. INVINCIBLE and LIGHTNING hide the
	/// halo without changing its material.
	/// </summary>
	public virtual void SetSpecialMode ( string modeName  ){
		specialModeNut = modeName;
		if(modeName == "BLUESHIELD")
		{
			renderer.material = blueShieldMaterial;
			haloObject.active = true;
			lightningSphere.active = false;
			haloObject.renderer.material = blueHaloMaterial;
			invincibleParticles.EmitParticles (false);
		}
		else if(modeName == "REDSHIELD")
		{
			renderer.material = redShieldMaterial;
			haloObject.active = true;
			lightningSphere.active = false;
			haloObject.renderer.material = redHaloMaterial;
			invincibleParticles.EmitParticles (false);
		}
		else if(modeName == "INVINCIBLE")
		{
			renderer.material = invincibleMaterial;
			haloObject.active = false;
			lightningSphere.active = false;
			invincibleParticles.EmitParticles (true);
		}
		else if(modeName == "LIGHTNING")
		{
			renderer.material = lightningMaterial;
			haloObject.active = false;
			lightningSphere.active = true;
			invincibleParticles.EmitParticles (false);
		}
		else
		{
			specialModeNut = "";
			renderer.material = defaultMaterial;
			haloObject.active = true;
			lightningSphere.active = false;
			haloObject.renderer.material = defaultHaloMaterial;
			invincibleParticles.EmitParticles (false);
		
		}
	}
	
	public virtual string GetSpecialMode (){
		return specialModeNut;
	}
}
