/*
 * Reads four on/off options from PlayerPrefs at start and keeps each in a private bool, its switch
 * graphic, its description text and, for sound effects, the forest audio mute. Each frame it
 * hit-tests a new touch or mouse click against the four switch textures and calls the matching
 * toggle. Each toggle flips its bool, writes 1 or 0 back to PlayerPrefs, refreshes its text or
 * audio, then sets the switch graphic.
 */
using UnityEngine;

[System.Serializable]
public class OptionsOnScreenGUIBehavior : MonoBehaviour {
	public AudioSource forestAudioSource;
	public GUITexture rightHandedSwitchGUITexture;
	public GUITexture soundFXSwitchGUITexture;
	public GUITexture musicSwitchGUITexture;
	public GUITexture metricSwitchGUITexture;
	public GUIText rightHandedDescText;
	public GUIText metricDescText;
	public GUITexture backButton;
	public TitleMenuOnScreenGUIBehavior menuControllerScript;
	public guiSwitchBehavior rightHandedSwitchScript;
	public guiSwitchBehavior soundFXSwitchScript;
	public guiSwitchBehavior musicSwitchScript;
	public guiSwitchBehavior metricSwitchScript;
	/// <summary>
	/// The toggles flip these cached values instead of rereading PlayerPrefs, so they only match
	/// storage after Start has loaded them.
	/// </summary>
	private bool rightHanded;
	private bool soundFXOn;
	private bool musicOn;
	private bool metric;
	private Touch touch;

	public virtual void Start () {
		// PlayerPrefs.GetInt gives 0 for a missing key, so on first run every switch starts off.
		// Right-handed and metric test > 0 while sound and music test == 1, so a stored 2 counts
		// as on here but as off for those two.
		if (PlayerPrefs.GetInt ("right_handed") > 0) {
			rightHandedSwitchScript.SetMode (true);
			rightHanded = true;
			rightHandedDescText.text = "Power-up button will be\non right side of screen";
		} else {
			rightHandedSwitchScript.SetMode (false);
			rightHanded = false;
			rightHandedDescText.text = "Power-up button will be\non left side of screen";
		}

		// This setting also mutes or unmutes the forest ambience straight away.
		if (PlayerPrefs.GetInt ("sound_effects_on") == 1) {
			soundFXSwitchScript.SetMode (true);
			soundFXOn = true;
			forestAudioSource.mute = false;
		} else {
			soundFXSwitchScript.SetMode (false);
			soundFXOn = false;
			forestAudioSource.mute = true;
		}

		if (PlayerPrefs.GetInt ("music_on") == 1) {
			musicSwitchScript.SetMode (true);
			musicOn = true;
		} else {
			musicSwitchScript.SetMode (false);
			musicOn = false;
		}

		if (PlayerPrefs.GetInt ("metric") > 0) {
			metricSwitchScript.SetMode (true);
			metric = true;
			metricDescText.text = "Height will be\nmeasured in meters (m)";
		} else {
			metricSwitchScript.SetMode (false);
			metric = false;
			metricDescText.text = "Height will be\nmeasured in feet (ft)";
		}
	}

	public virtual void Update () {
		// Only the first touch is read, and only in its Began phase, so a held finger toggles
		// once. The else-if chain toggles at most one switch per press.
		if (Input.touchCount > 0) {
			touch = Input.GetTouch (0);
			if (touch.phase == TouchPhase.Began) {
				if (rightHandedSwitchGUITexture.HitTest (touch.position)) {
					SwitchRightHanded ();
				} else if (soundFXSwitchGUITexture.HitTest (touch.position)) {
					SwitchSoundFX ();
				} else if (musicSwitchGUITexture.HitTest (touch.position)) {
					SwitchMusic ();
				} else if (metricSwitchGUITexture.HitTest (touch.position)) {
					SwitchMetric ();
				}
			}
		} else if (Input.GetMouseButtonDown (0)) {
			if (rightHandedSwitchGUITexture.HitTest (Input.mousePosition)) {
				SwitchRightHanded ();
			} else if (soundFXSwitchGUITexture.HitTest (Input.mousePosition)) {
				SwitchSoundFX ();
			} else if (musicSwitchGUITexture.HitTest (Input.mousePosition)) {
				SwitchMusic ();
			} else if (metricSwitchGUITexture.HitTest (Input.mousePosition)) {
				SwitchMetric ();
			}
		}
	}

	/// <summary>
	/// Flips the flag, saves 1 or 0, updates the side text, and only then syncs the switch graphic
	/// to the new value.
	/// </summary>
	public virtual void SwitchRightHanded () {
		rightHanded = !rightHanded;
		if (rightHanded) {
			PlayerPrefs.SetInt ("right_handed", 1);
			rightHandedDescText.text = "Power-up button will be\non right side of screen";
		} else {
			PlayerPrefs.SetInt ("right_handed", 0);
			rightHandedDescText.text = "Power-up button will be\non left side of screen";
		}
		rightHandedSwitchScript.SetMode (rightHanded);
	}

	public virtual void SwitchSoundFX () {
		soundFXOn = !soundFXOn;
		if (soundFXOn) {
			PlayerPrefs.SetInt ("sound_effects_on", 1);
			forestAudioSource.mute = false;
		} else {
			PlayerPrefs.SetInt ("sound_effects_on", 0);
			forestAudioSource.mute = true;
		}
		soundFXSwitchScript.SetMode (soundFXOn);
	}

	public virtual void SwitchMusic () {
		musicOn = !musicOn;
		if (musicOn) {
			PlayerPrefs.SetInt ("music_on", 1);
		} else {
			PlayerPrefs.SetInt ("music_on", 0);			
		}
		musicSwitchScript.SetMode (musicOn);
	}

	public virtual void SwitchMetric () {
		metric = !metric;
		if (metric) {
			PlayerPrefs.SetInt ("metric", 1);
			metricDescText.text = "Height will be\nmeasured in meters (m)";
		} else {
			PlayerPrefs.SetInt ("metric", 0);
			metricDescText.text = "Height will be\nmeasured in feet (ft)";
		}
		metricSwitchScript.SetMode (metric);
	}
}
