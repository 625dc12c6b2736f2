/*
 * Runs the pause menu, which slides between a hidden offset and its shown position. Start copies
 * the sound and music settings from the level control script into the two toggles and parks the
 * menu out of view. Update acts as a state machine: sliding in, sliding out, open and reading menu
 * taps, or closed and watching the pause button. ShowMenu sets Time.timeScale to 0 and marks the
 * game paused, and the hide slide restores timeScale only when it finishes. Timing uses
 * realtimeSinceStartup because Time.time stops advancing while timeScale is 0.
 */
using System;
using UnityEngine;

[Serializable]
public class pauseMenuBehavior : MonoBehaviour
{
    public GUITexture loadingScreen;
    public _levelControl_Script levelControlScript;
    public GUITexture pauseButton;
    public GUITexture resumeGUI;
    public GUITexture mainMenuGUI;
    public GUITexture sfxGUIToggle;
    public guiSwitchBehavior sfxGUIToggleScript;
    private bool sfxOn;
    public GUITexture musicGUIToggle;
    public guiSwitchBehavior musicGUIToggleScript;
    private bool musicOn;
    private Transform menuTransform;
    private float startTime;
    private bool isShowing;
    private bool isHiding;
    /// <summary>
    /// Real time of the last accepted toggle, which both toggle methods use for a 0.3 s debounce.
    /// </summary>
    private float timeSinceLastTouch;
    private bool isMenuOpen;
    private Vector3 showingPosition = new Vector3( 0, 0, 0 );
    private Vector3 hidingPosition = new Vector3( 0, 0.51f, 0 );
    /// <summary>
    /// The slide fraction is the elapsed real time times 4, so each slide takes 0.25 s.
    /// </summary>
    private float moveSpeed = 4f;
    private Touch touch;
    private bool liteVersion;
	
	public virtual void Start()
	{
		if ( PlayerPrefs.GetInt( "lite_version" ) == 1 )
		{
			liteVersion = true;
		}
		else
		{
			liteVersion = false;
		}
		menuTransform = transform;
		isShowing = false;
		isHiding = false;
		isMenuOpen = false;
		if ( levelControlScript.GetIsSoundEffectsEnabled(  ) )
		{
			sfxOn = true;
			sfxGUIToggleScript.SetMode( true );
		}
		else
		{
			sfxOn = false;
			sfxGUIToggleScript.SetMode( false );
		}
		if ( levelControlScript.GetIsMusicEnabled(  ) )
		{
			musicOn = true;
			musicGUIToggleScript.SetMode( true );
		}
		else
		{
			musicOn = false;
			musicGUIToggleScript.SetMode( false );
		}
		menuTransform.position = hidingPosition;
		timeSinceLastTouch = 0;
	}
	
	public virtual void Update()
	{
		if ( isShowing )
		{
			// Lerp clamps at 1. Example: 0.125 s after ShowMenu the fraction is 0.5, and the menu
			// sits at y 0.255.
			menuTransform.position = Vector3.Lerp( hidingPosition, showingPosition, ( ( Time.realtimeSinceStartup - startTime ) * moveSpeed ) );
			if ( ( ( ( Time.realtimeSinceStartup - startTime ) * moveSpeed ) > 1 ) )
			{
				isShowing = false;
				isMenuOpen = true;
			}
			return;
		}
		if ( isHiding )
		{
			menuTransform.position = Vector3.Lerp( showingPosition, hidingPosition, ( ( Time.realtimeSinceStartup - startTime ) * moveSpeed ) );
			if ( ( ( ( Time.realtimeSinceStartup - startTime ) * moveSpeed ) > 1 ) )
			{
				isHiding = false;
				// The game resumes and the pause button returns only when the slide ends, so play
				// stays frozen while the menu moves.
				Time.timeScale = 1;
				pauseButton.enabled = true;
			}
			return;
		}
		if ( isMenuOpen )
		{
			// Touch input wins: while any finger is down, mouse clicks and Escape are skipped for
			// that frame, and only the first touch is read, on the frame it begins.
			if ( Input.touchCount > 0 )
			{
				touch = Input.GetTouch( 0 );
				if ( touch.phase == TouchPhase.Began )
				{
					if ( resumeGUI.HitTest( touch.position ) )
					{
						HideMenu(  );
					}
					else
					{
						if ( mainMenuGUI.HitTest( touch.position ) )
						{
							// timeScale is global and is not reset by a scene load, so it is set
							// back to 1 before leaving.
							levelControlScript.UnPauseGame(  );
							Time.timeScale = 1;
							loadingScreen.enabled = true;
							if ( !liteVersion )
							{
								Application.LoadLevel( "title_menu" );
							}
							else
							{
								Application.LoadLevel( "buy_screen" );
							}
						}
						else
						{
							if ( sfxGUIToggle.HitTest( touch.position ) )
							{
								AlternateSoundEffects(  );
							}
							else
							{
								if ( musicGUIToggle.HitTest( touch.position ) )
								{
									AlternateMusic(  );
								}
							}
						}
					}
				}
				return;
			}
			if ( Input.GetMouseButtonDown( 0 ) )
			{
				if ( resumeGUI.HitTest( Input.mousePosition ) )
				{
					HideMenu(  );
				}
				else
				{
					if ( mainMenuGUI.HitTest( Input.mousePosition ) )
					{
						levelControlScript.UnPauseGame(  );
						Time.timeScale = 1;
						loadingScreen.enabled = true;
						if ( !liteVersion )
						{
							Application.LoadLevel( "title_menu" );
						}
						else
						{
							Application.LoadLevel( "buy_screen" );
						}
					}
					else
					{
						if ( sfxGUIToggle.HitTest( Input.mousePosition ) )
						{
							AlternateSoundEffects(  );
						}
						else
						{
							if ( musicGUIToggle.HitTest( Input.mousePosition ) )
							{
								AlternateMusic(  );
							}
						}
					}
				}
				return;
			}
			if ( Input.GetKeyDown( KeyCode.Escape ) )
			{
				HideMenu(  );
			}
			return;
		}
		else
		{
			// The enabled pause button is the gate for opening the menu; ShowMenu disables it, so
			// a second press cannot restart the slide.
			if ( pauseButton.enabled )
			{
				if ( Input.touchCount > 0 )
				{
					touch = Input.GetTouch( 0 );
					if ( touch.phase == TouchPhase.Began )
					{
						if ( pauseButton.HitTest( touch.position ) )
						{
							ShowMenu(  );
						}
					}
					return;
				}
				if ( Input.GetKeyDown( KeyCode.Escape ) || ( Input.GetMouseButtonDown( 0 ) && pauseButton.HitTest( Input.mousePosition ) ) )
				{
					ShowMenu(  );
				}
			}
			return;
		}
	}
	
	public virtual void AlternateSoundEffects()
	{
		// Presses within 0.3 s of the last accepted toggle are ignored. The time stamp is shared,
		// so a sound toggle at 10.0 s also blocks a music toggle at 10.2 s.
		if ( !( ( Time.realtimeSinceStartup <= ( timeSinceLastTouch + 0.3f ) ) ) )
		{
			timeSinceLastTouch = Time.realtimeSinceStartup;
			sfxOn = !sfxOn;
			levelControlScript.EnableSoundEffects( sfxOn );
			if ( sfxOn )
			{
				sfxGUIToggleScript.SetMode( true );
			}
			else
			{
				sfxGUIToggleScript.SetMode( false );
			}
		}
	}
	
	public virtual void AlternateMusic()
	{
		if ( !( ( Time.realtimeSinceStartup <= ( timeSinceLastTouch + 0.3f ) ) ) )
		{
			timeSinceLastTouch = Time.realtimeSinceStartup;
			musicOn = !musicOn;
			levelControlScript.EnableMusic( musicOn );
			if ( musicOn )
			{
				musicGUIToggleScript.SetMode( true );
			}
			else
			{
				musicGUIToggleScript.SetMode( false );
			}
		}
	}
	
	public virtual void ShowMenu()
	{
		startTime = Time.realtimeSinceStartup;
		isShowing = true;
		pauseButton.enabled = false;
		// Update keeps running while timeScale is 0, so the menu can still animate and read input.
		Time.timeScale = 0;
		levelControlScript.SetGameModePaused(  );
	}
	
	public virtual void HideMenu()
	{
		startTime = Time.realtimeSinceStartup;
		isHiding = true;
		// The menu stops taking input at once, while timeScale stays 0 until the slide completes.
		isMenuOpen = false;
		levelControlScript.UnPauseGame(  );
	}
}
