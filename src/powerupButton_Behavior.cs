/*
 * Drives the on-screen button that holds one stored power-up. SetMode takes a mode name: the four
 * known names show the matching texture, while any other name, including empty, fades the button
 * out and clears the slot. Update reads taps or the Space key while the button is visible and
 * timeScale is not 0. It also steps the appear, fade and highlight animations, all timed from one
 * shared startTime. A press hands the stored mode to the player control script's EnterSpecialMode
 * and then empties the slot. Start finds the player by tag, hides the button and places it on the
 * left or right according to the right_handed preference.
 */
using System;
using UnityEngine;

[Serializable]
public class powerupButton_Behavior : MonoBehaviour
{
    public AudioSource audioSource;
    public Texture2D redTexture;
    public Texture2D blueTexture;
    public Texture2D invincibleTexture;
    public Texture2D lightningTexture;
    public Texture2D nullTexture;
    public GameObject highlightGUI;
    private GUITexture highlightGUITexture;
    private Transform highlightGUITransform;
    private GUITexture thisGUITexture;
    private Transform thisTransform;
    private Touch touch;
    /// <summary>
    /// Empty means no power-up is stored; otherwise it holds one of the four mode names.
    /// </summary>
    private string currentMode;
    private _playerControl_Script playerControlScript;
    private bool isAnimatingUp;
    private bool isAnimatingAway;
    private bool isAnimatingHighlight;
    private Vector3 originalScale;
    private Vector3 originalHighlightScale;
    /// <summary>
    /// One clock serves all three animations, so starting one restarts the timing of any other
    /// still running.
    /// </summary>
    private float startTime;
    private float animationLength = 0.2f;
    /// <summary>
    /// GUITexture positions are in viewport units, so the two x values mirror each other across the
    /// screen centre.
    /// </summary>
    private Vector3 rightPosition = new Vector3( 0.89f, 0.07f, 0 );
    private Vector3 leftPosition = new Vector3( 0.11f, 0.07f, 0 );
	
	public virtual void Start()
	{
		thisGUITexture = guiTexture;
		thisTransform = transform;
		originalScale = thisTransform.localScale;
		highlightGUITexture = ( ( GUITexture )highlightGUI.GetComponent( "GUITexture" ) );
		highlightGUITransform = ( ( Transform )highlightGUI.GetComponent( "Transform" ) );
		originalHighlightScale = highlightGUITransform.localScale;
		highlightGUITexture.enabled = false;
		thisGUITexture.enabled = false;
		currentMode = string.Empty;
		GameObject player = GameObject.FindWithTag( "Player" );
		playerControlScript = ( ( _playerControl_Script )player.GetComponent( "_playerControl_Script" ) );
		// GetInt returns 0 for a missing key, so the button defaults to the left.
		if ( PlayerPrefs.GetInt( "right_handed" ) > 0 )
		{
			transform.position = rightPosition;
		}
		else
		{
			transform.position = leftPosition;
		}
	}
	
	public virtual void Update()
	{
		// Presses are ignored while the button is hidden or timeScale is 0, as it is while the
		// game is paused.
		if ( ( thisGUITexture.enabled && !( Time.timeScale == 0 ) ) )
		{
			// When any finger is down only touch is read; otherwise the Space key or a click on
			// the button counts.
			if ( Input.touchCount > 0 )
			{
				touch = Input.GetTouch( 0 );
				if ( touch.phase == TouchPhase.Began )
				{
					if ( thisGUITexture.HitTest( touch.position ) )
					{
						DoButtonAction(  );
					}
				}
			}
			else
			{
				if ( ( Input.GetKeyDown( KeyCode.Space ) || ( Input.GetMouseButtonDown( 0 ) && thisGUITexture.HitTest( Input.mousePosition ) ) ) )
				{
					DoButtonAction(  );
				}
			}
		}
		if ( isAnimatingUp )
		{
			// Appear: over 0.2 s the scale grows from zero to 1.5 times and alpha rises from 0 to
			// 1, then over 0.1 s the scale settles back. Example: at 0.25 s the second fraction is
			// 0.05 / 0.1 = 0.5, giving 1.25 times.
			if ( ( Time.time - startTime ) < animationLength )
			{
				thisTransform.localScale = Vector3.Lerp( Vector3.zero, ( originalScale * 1.5f ), ( ( Time.time - startTime ) / animationLength ) );
				{
					Color appearingColor = thisGUITexture.color;
					appearingColor.a = Mathf.Lerp( 0, 1, ( ( Time.time - startTime ) / animationLength ) );
					thisGUITexture.color = appearingColor;
				}
			}
			else
			{
				if ( ( ( Time.time - startTime ) < ( animationLength * 1.5f ) ) )
				{
					thisTransform.localScale = Vector3.Lerp( ( originalScale * 1.5f ), originalScale, ( ( ( Time.time - startTime ) - animationLength ) / ( 0.5f * animationLength ) ) );
				}
				else
				{
					isAnimatingUp = false;
					thisTransform.localScale = originalScale;
					{
						Color shownColor = thisGUITexture.color;
						shownColor.a = 1;
						thisGUITexture.color = shownColor;
					}
				}
			}
		}
		if ( isAnimatingAway )
		{
			// Fade: over 0.2 s the button grows to 1.5 times while alpha drops to 0, and then it
			// is blanked and disabled.
			thisTransform.localScale = Vector3.Lerp( originalScale, ( originalScale * 1.5f ), ( ( Time.time - startTime ) / animationLength ) );
			{
				Color fadingColor = thisGUITexture.color;
				fadingColor.a = Mathf.Lerp( 1, 0, ( ( Time.time - startTime ) / animationLength ) );
				thisGUITexture.color = fadingColor;
			}
			if ( ( ( Time.time - startTime ) > animationLength ) )
			{
				isAnimatingAway = false;
				thisGUITexture.texture = nullTexture;
				thisGUITexture.enabled = false;
			}
		}
		if ( isAnimatingHighlight )
		{
			highlightGUITexture.enabled = true;
			// The highlight copy carries the button's texture, set at the end of SetMode, and
			// pulses outward while fading over 0.2 s.
			highlightGUITransform.localScale = Vector3.Lerp( originalHighlightScale, ( originalHighlightScale * 1.5f ), ( ( Time.time - startTime ) / animationLength ) );
			{
				Color highlightColor = highlightGUITexture.color;
				highlightColor.a = Mathf.Lerp( 1, 0, ( ( Time.time - startTime ) / animationLength ) );
				highlightGUITexture.color = highlightColor;
			}
			if ( ( ( Time.time - startTime ) > animationLength ) )
			{
				isAnimatingHighlight = false;
				highlightGUITexture.enabled = false;
			}
		}
	}
	
	public virtual void DoButtonAction()
	{
		// Pressing an empty slot does nothing.
		if ( currentMode != string.Empty )
		{
			playerControlScript.EnterSpecialMode( currentMode );
			// Clearing through SetMode starts the fade-out.
			SetMode( string.Empty );
		}
	}
	
	public virtual void SetMode( string modeName )
	{
		// For every known mode: an empty slot plays the appear animation, a different mode plays
		// the highlight, and the same mode plays neither. A fade-out still running stops.
		isAnimatingAway = false;
		if ( modeName == "BLUESHIELD" )
		{
			if ( currentMode == string.Empty )
			{
				isAnimatingUp = true;
				startTime = Time.time;
			}
			else
			{
				if ( currentMode != modeName )
				{
					isAnimatingHighlight = true;
					startTime = Time.time;
				}
			}
			currentMode = "BLUESHIELD";
			thisGUITexture.texture = blueTexture;
			thisGUITexture.enabled = true;
		}
		else
		{
			if ( modeName == "REDSHIELD" )
			{
				if ( currentMode == string.Empty )
				{
					isAnimatingUp = true;
					startTime = Time.time;
				}
				else
				{
					if ( currentMode != modeName )
					{
						isAnimatingHighlight = true;
						startTime = Time.time;
					}
				}
				currentMode = "REDSHIELD";
				thisGUITexture.texture = redTexture;
				thisGUITexture.enabled = true;
			}
			else
			{
				if ( modeName == "INVINCIBLE" )
				{
					if ( currentMode == string.Empty )
					{
						isAnimatingUp = true;
						startTime = Time.time;
					}
					else
					{
						if ( currentMode != modeName )
						{
							isAnimatingHighlight = true;
							startTime = Time.time;
						}
					}
					currentMode = "INVINCIBLE";
					thisGUITexture.texture = invincibleTexture;
					thisGUITexture.enabled = true;
				}
				else
				{
					if ( modeName == "LIGHTNING" )
					{
						if ( currentMode == string.Empty )
						{
							isAnimatingUp = true;
							startTime = Time.time;
						}
						else
						{
							if ( currentMode != modeName )
							{
								isAnimatingHighlight = true;
								startTime = Time.time;
							}
						}
						currentMode = "LIGHTNING";
						thisGUITexture.texture = lightningTexture;
						thisGUITexture.enabled = true;
					}
					else
					{
						// Any unknown or empty name starts the fade and clears the slot, even when
						// the slot is already empty.
						isAnimatingAway = true;
						startTime = Time.time;
						currentMode = string.Empty;
					}
				}
			}
		}
		// Appearing plays the sound from its start; a highlight starts the same clip 0.1 s in.
		if ( isAnimatingUp )
		{
			audioSource.time = 0;
			audioSource.Play(  );
		}
		else
		{
			if ( isAnimatingHighlight )
			{
				audioSource.time = 0.1f;
				audioSource.Play(  );
			}
		}
		highlightGUITexture.texture = thisGUITexture.texture;
	}
	
	public virtual string GetMode()
	{
		return currentMode;
	}
}
