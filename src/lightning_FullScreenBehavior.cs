/*
 * Plays a one-shot full-screen lightning effect timed from Awake: the lightning image for 0.07 s,
 * then a white flash until 0.12 s, then the object destroys itself.
 */
using System;
using UnityEngine;

[Serializable]
public class lightning_FullScreenBehavior : MonoBehaviour
{
    public GUITexture lightningGUI;
    public GUITexture whiteFlashGUI;
    private float startTime;
    private float flashLength = 0.05f;
    private float lightningLength = 0.07f;
	
	public virtual void Awake()
	{
		startTime = Time.time;
	}
	
	public virtual void Update()
	{
		if ( ( Time.time - startTime ) < lightningLength )
		{
			whiteFlashGUI.enabled = false;
			lightningGUI.enabled = true;
			return;
		}
		if ( ( ( Time.time - startTime ) < ( lightningLength + flashLength ) ) )
		{
			whiteFlashGUI.enabled = true;
			lightningGUI.enabled = false;
			return;
		}
		Destroy( gameObject );
	}
}
