/*
 * Switches a set of particle emitters and light objects on or off together with one flag: the emit
 * flag for emitters, the active flag for lights.
 */
using UnityEngine;

public class particleChildrenActivatorScript : MonoBehaviour {
	public ParticleEmitter[] childParticleEmitters;
	public GameObject[] childLightSources;
	private int i;
	
	public virtual void EmitParticles ( bool emitBoolean  ){
		for(i=0; i<childParticleEmitters.Length; i++)
			childParticleEmitters[i].emit = emitBoolean;
		for(i=0; i<childLightSources.Length; i++)
			childLightSources[i].active = emitBoolean;	
	}
}
