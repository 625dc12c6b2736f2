/*
 * Mutes or unmutes this object's AudioSource according to the level controller's sound-effect or
 * music setting, chosen by audioType. The setting is read at Start and again whenever the
 * application pauses or resumes.
 */
using UnityEngine;

public class audioSourceVolumeController : MonoBehaviour {
	public AudioSourceTypes audioType;
	
	private _levelControl_Script levelControlScript;
	private AudioSource audioSource;
	
	public virtual void Start (){
		GameObject levelControllerObj = GameObject.FindWithTag ("LevelControllerObject");
		levelControlScript = (_levelControl_Script)levelControllerObj.GetComponent (typeof(_levelControl_Script));
		audioSource = (AudioSource)gameObject.GetComponent (typeof(AudioSource));
		// Without an AudioSource the component removes itself; SetVolume is still called below,
		// but its own check skips the work.
		if(!audioSource)
			Destroy(this);
		SetVolume();
	}
	
	public virtual void OnApplicationPause ( bool pause  ){
		SetVolume();
	}
	
	public virtual void SetVolume (){
		// Any other audioType leaves mute unchanged.
		if(audioSource)
		if(audioType == AudioSourceTypes.SoundEffect)
			audioSource.mute = !levelControlScript.GetIsSoundEffectsEnabled();
		else if(audioType == AudioSourceTypes.Music)
			audioSource.mute = !levelControlScript.GetIsMusicEnabled();
	}
}
