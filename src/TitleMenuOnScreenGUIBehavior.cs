/*
 * Runs a title menu in three phases driven by Update. Awake migrates stored preferences by the
 * saved version string, queues feature popups, rewrites unlock thresholds and restores the saved
 * theme. Update first cycles each theme's skybox and particle material in 0.2 s steps while the
 * splash screen shows. It then shows queued popups one at a time, and finally handles taps and
 * clicks on the menu buttons. Screen changes slide this object's transform between fixed positions
 * while fading a white overlay; the GoTo methods and Update share startPos, targetPos and
 * startTime for this.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TitleMenuOnScreenGUIBehavior : MonoBehaviour
{
	/// <summary>
	/// Each screen sits one unit from the main screen along x or y, so a screen change moves the
	/// transform exactly one unit. animationLength is the duration in seconds of both slides and
	/// fades.
	/// </summary>
	public TitleMenuOnScreenGUIBehavior()
	{
		mainScreenPosition = new Vector3(0, 0, 0);
		aboutScreenPosition = new Vector3(1, 0, 0);
		optionsScreenPosition = new Vector3(0, 1, 0);
		instructionsScreenPosition = new Vector3(-1, 0, 0);
		unlockablesScreenPosition = new Vector3(0, -1, 0);
		animationLength = 0.2f;
		damping = 0.08f;
		maxSpeed = 1000f;
		curVelocity = Vector3.zero;
	}

	public virtual void Awake()
	{
		Screen.sleepTimeout = 0;
		loadingScreen.enabled = false;
		splashScreen.enabled = true;
		isLoading = true;
		themeCounter = 0;
		startTime = Time.time;
		// The flag is written to PlayerPrefs so that other scenes can read it after the level
		// load.
		if (liteVersion)
		{
			PlayerPrefs.SetInt("lite_version", 1);
			liteGUITexture.enabled = true;
		}
		else
		{
			PlayerPrefs.SetInt("lite_version", 0);
			liteGUITexture.enabled = false;
		}
		infoPopupText = new UnityScript.Lang.Array();
		// Migrates saved settings by stored version. A 1.0.5 save gets one popup. A 1.0.1 or 1.0.0
		// save also gets sound and music switched on and a second popup. Any other stored value,
		// including none, is treated as a fresh install: all defaults are written and nothing is
		// queued. Every branch except the current version stamps the current version, so each
		// popup shows once.
		if (PlayerPrefs.GetString("version") == "1.0.6")
		{
		}
		else if (PlayerPrefs.GetString("version") == "1.0.5")
		{
			PlayerPrefs.SetString("version", "1.0.6");
			infoPopupText.Push("\n\nNew Feature!\n\nNow the nuts you\ncollect determine how\nlong power-ups\nwill last!\n\nCollect more nuts for\nlonger fireballs and\ninvincibility!");
		}
		else if (PlayerPrefs.GetString("version") == "1.0.1")
		{
			PlayerPrefs.SetString("version", "1.0.6");
			PlayerPrefs.SetInt("sound_effects_on", 1);
			PlayerPrefs.SetInt("music_on", 1);
			infoPopupText.Push("\n\nNew Feature!\n\nNow the nuts you\ncollect determine how\nlong power-ups\nwill last!\n\nCollect more nuts for\nlonger fireballs and\ninvincibility!");
			infoPopupText.Push("\n\nNew Feature!\n\nYou can turn\nmusic or sound effects\noff and on separately,\nand listen to your\nown music while playing!");
		}
		else if (PlayerPrefs.GetString("version") == "1.0.0")
		{
			PlayerPrefs.SetString("version", "1.0.6");
			PlayerPrefs.SetInt("sound_effects_on", 1);
			PlayerPrefs.SetInt("music_on", 1);
			infoPopupText.Push("\n\nNew Feature!\n\nNow the nuts you\ncollect determine how\nlong power-ups\nwill last!\n\nCollect more nuts for\nlonger fireballs and\ninvincibility!");
			infoPopupText.Push("\n\nNew Feature!\n\nYou can turn\nmusic or sound effects\noff and on separately,\nand listen to your\nown music while playing!");
		}
		else
		{
			PlayerPrefs.SetString("version", "1.0.6");
			PlayerPrefs.SetInt("right_handed", 1);
			PlayerPrefs.SetInt("sound_effects_on", 1);
			PlayerPrefs.SetInt("music_on", 1);
			PlayerPrefs.SetInt("metric", 1);
			PlayerPrefs.SetInt("theme", 0);
			PlayerPrefs.SetInt("played_before", 0);
		}
		// These thresholds are rewritten on every launch, so any stored values always match these
		// constants.
		PlayerPrefs.SetInt("unlockHeight_Trampoline", 150);
		PlayerPrefs.SetInt("unlockHeight_RedShieldNut", 1000);
		PlayerPrefs.SetInt("unlockHeight_BlueShieldNut", 300);
		PlayerPrefs.SetInt("unlockHeight_InvincibleNut", 1500);
		PlayerPrefs.SetInt("unlockNumberEnemiesKilled_LightningNut", 5);
		PlayerPrefs.SetInt("unlockNumberNuts_Spring", 50);
		PlayerPrefs.SetInt("numberOfUnlockableItems", 6);
		// Seeded from the clock, since Time.time is close to zero during Awake on every launch.
		UnityEngine.Random.seed = (int)DateTime.Now.Ticks;
		// The swipe surface is given the restored index so that later ProcessSwipe calls compare
		// against the same theme.
		currentTheme = PlayerPrefs.GetInt("theme");
		swipeSurface.SetIndex(currentTheme);
		animatingTitleObjects = false;
		animatingTitleObjectsBounceBack = false;
		SwapTheme(currentTheme, false);
		screenTransform = transform;
		screenTransform.position = mainScreenPosition;
		isAnimating = false;
		isWhiteBackgroundAnimatingOn = false;
		isWhiteBackgroundAnimatingOff = false;
		// The overlay's alpha as set in the inspector becomes the fade target; the overlay then
		// starts fully transparent on the main screen.
		whiteBackgroundTransAmount = whiteGUIBackground.color.a;
		Color color = whiteGUIBackground.color;
		color.a = 0;
		whiteGUIBackground.color = color;
		instructionsScreenPlayButton.enabled = true;
	}

	public virtual void Update()
	{
		if (isLoading)
		{
			// Steps one theme every 0.2 s of loading time. With three skyboxes, themes 0, 1 and 2
			// are applied at about 0 s, past 0.2 s and past 0.4 s. The counter then reaches 3 and
			// loading ends on that same frame.
			if (Time.time - startTime > 0.2f * themeCounter)
			{
				RenderSettings.skybox = themeSkyboxes[themeCounter];
				environmentalParticlesEmitter.renderer.material = themeEnvironmentalParticleMaterial[themeCounter];
				themeCounter++;
			}
			if (themeCounter >= themeSkyboxes.Length)
			{
				// The cycle leaves the last theme applied, so the saved theme is reapplied before
				// the splash screen is hidden.
				SwapTheme(currentTheme, false);
				splashScreen.enabled = false;
				isLoading = false;
				// Swipes stay disabled while popups are pending, so themes can't change behind a
				// popup.
				if (infoPopupText.length > 0)
				{
					isAnnouncing = true;
					AnnounceNextInfo();
					swipeSurface.Disable();
				}
				else
				{
					isAnnouncing = false;
					swipeSurface.Enable();
				}
			}
			return;
		}
		// While a popup is open, all menu input and animation is skipped until InfoPopupClosed
		// clears the flag.
		if (isAnnouncing)
		{
			return;
		}
		if (isAnimating)
		{
			// t is elapsed time over animationLength. With the 0.2 s default, 0.1 s into a slide
			// gives t = 0.5. The overlay fades with the same t, so the slide and the fade finish
			// together.
			screenTransform.position = Vector3.Slerp(startPos, targetPos, (Time.time - startTime) / animationLength);
			if (isWhiteBackgroundAnimatingOn)
			{
				Color color = whiteGUIBackground.color;
				color.a = Mathf.Lerp(0, whiteBackgroundTransAmount, (Time.time - startTime) / animationLength);
				whiteGUIBackground.color = color;
			}
			if (isWhiteBackgroundAnimatingOff)
			{
				Color color = whiteGUIBackground.color;
				color.a = Mathf.Lerp(whiteBackgroundTransAmount, 0, (Time.time - startTime) / animationLength);
				whiteGUIBackground.color = color;
			}
			// Frame timing rarely lands exactly on the end, so the position and alpha are snapped
			// to their final values once the duration has passed.
			if (Time.time - startTime > animationLength)
			{
				isAnimating = false;
				screenTransform.position = targetPos;
				if (isWhiteBackgroundAnimatingOn)
				{
					Color color = whiteGUIBackground.color;
					color.a = whiteBackgroundTransAmount;
					whiteGUIBackground.color = color;
				}
				if (isWhiteBackgroundAnimatingOff)
				{
					Color color = whiteGUIBackground.color;
					color.a = 0;
					whiteGUIBackground.color = color;
				}
			}
		}
		// A touch takes priority, and the mouse is read only when no finger is down. For touch,
		// only the first finger's Began phase counts.
		if (Input.touchCount > 0)
		{
			touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Began && playButtonGUI.HitTest(touch.position))
			{
				// Until StartGame has stored played_before as 1, Play sends the player to the
				// instructions screen instead of starting.
				if (PlayerPrefs.GetInt("played_before") != 1)
				{
					GoToInstructionsScreen();
				}
				else
				{
					StartGame();
				}
			}
			else if (touch.phase == TouchPhase.Began && optionsButtonGUI.HitTest(touch.position))
			{
				GoToOptionsScreen();
			}
			else if (touch.phase == TouchPhase.Began && unlockablesButtonGUI.HitTest(touch.position))
			{
				GoToUnlockablesScreen();
			}
			else if (touch.phase == TouchPhase.Began && aboutButtonGUI.HitTest(touch.position))
			{
				GoToAboutScreen();
			}
		}
		else if (Input.GetMouseButtonDown(0))
		{
			if (playButtonGUI.HitTest(Input.mousePosition))
			{
				if (PlayerPrefs.GetInt("played_before") != 1)
				{
					GoToInstructionsScreen();
				}
				else
				{
					StartGame();
				}
			}
			else if (unlockablesButtonGUI.HitTest(Input.mousePosition))
			{
				GoToUnlockablesScreen();
			}
			else if (optionsButtonGUI.HitTest(Input.mousePosition))
			{
				GoToOptionsScreen();
			}
			else if (aboutButtonGUI.HitTest(Input.mousePosition))
			{
				GoToAboutScreen();
			}
		}
		if (animatingTitleObjects)
		{
			Vector3 position = themeTitleObjectControllerTransform.localPosition;
			position.x = Mathf.Lerp(titleBoxAnimStartX, titleBoxAnimEndX, (Time.time - titleBoxAnimStartTime) / animationLength);
			themeTitleObjectControllerTransform.localPosition = position;
			if (Time.time - titleBoxAnimStartTime > animationLength)
			{
				animatingTitleObjects = false;
				position = themeTitleObjectControllerTransform.localPosition;
				position.x = titleBoxAnimEndX;
				themeTitleObjectControllerTransform.localPosition = position;
			}
		}
		if (!animatingTitleObjectsBounceBack)
		{
			return;
		}
		// The move lasts one animationLength, split into two halves. The first half slides x from
		// the start to the end value and the second half slides it back. With 0.2 s, it goes out
		// over 0.1 s and returns over the next 0.1 s, then snaps to the start x.
		if (Time.time - titleBoxAnimStartTime < 0.5f * animationLength)
		{
			Vector3 position = themeTitleObjectControllerTransform.localPosition;
			position.x = Mathf.Lerp(titleBoxAnimStartX, titleBoxAnimEndX, (Time.time - titleBoxAnimStartTime) / (0.5f * animationLength));
			themeTitleObjectControllerTransform.localPosition = position;
		}
		else
		{
			Vector3 position = themeTitleObjectControllerTransform.localPosition;
			position.x = Mathf.Lerp(titleBoxAnimEndX, titleBoxAnimStartX, (Time.time - titleBoxAnimStartTime - 0.5f * animationLength) / (0.5f * animationLength));
			themeTitleObjectControllerTransform.localPosition = position;
		}
		if (!(Time.time - titleBoxAnimStartTime > animationLength))
		{
			return;
		}
		animatingTitleObjectsBounceBack = false;
		Vector3 startPosition = themeTitleObjectControllerTransform.localPosition;
		startPosition.x = titleBoxAnimStartX;
		themeTitleObjectControllerTransform.localPosition = startPosition;
	}

	public virtual void AnnounceNextInfo()
	{
		// Each call builds a new popup and shows the oldest queued text, since Shift removes from
		// the front. A non-string entry is coerced to string first.
		GameObject popupObject = (GameObject)Instantiate(infoPopup, Vector3.zero, Quaternion.identity);
		InfoPopup popup = (InfoPopup)popupObject.GetComponent(typeof(InfoPopup));
		object text = infoPopupText.Shift();
		if (!(text is string))
		{
			text = RuntimeServices.Coerce(text, typeof(string));
		}
		popup.SetText((string)text);
		// This object is passed to the popup as the one to notify, and InfoPopupClosed is the
		// handler here that chains to the next text.
		popup.SetObjectToNotify(gameObject);
	}

	public virtual void InfoPopupClosed()
	{
		// Shows the next queued text if any remain. Otherwise announcing ends and swipes are
		// re-enabled, which returns control to the menu.
		if (infoPopupText.length > 0)
		{
			AnnounceNextInfo();
			return;
		}
		isAnnouncing = false;
		swipeSurface.Enable();
	}

	public virtual void StartGame()
	{
		loadingScreen.enabled = true;
		// This is the only place played_before becomes 1, so the instructions detour happens until
		// a game is actually started.
		PlayerPrefs.SetInt("played_before", 1);
		Application.LoadLevel("main_level");
	}

	public virtual void GoToMainScreen()
	{
		// Starting from the current position rather than a fixed one means a slide that begins
		// mid-animation continues smoothly from where the screen is.
		startPos = screenTransform.position;
		targetPos = mainScreenPosition;
		startTime = Time.time;
		isAnimating = true;
		isWhiteBackgroundAnimatingOn = false;
		isWhiteBackgroundAnimatingOff = true;
	}

	public virtual void GoToAboutScreen()
	{
		startPos = screenTransform.position;
		targetPos = aboutScreenPosition;
		startTime = Time.time;
		isAnimating = true;
		isWhiteBackgroundAnimatingOn = true;
		isWhiteBackgroundAnimatingOff = false;
	}

	public virtual void GoToOptionsScreen()
	{
		startPos = screenTransform.position;
		targetPos = optionsScreenPosition;
		startTime = Time.time;
		isAnimating = true;
		isWhiteBackgroundAnimatingOn = true;
		isWhiteBackgroundAnimatingOff = false;
	}

	public virtual void GoToInstructionsScreen()
	{
		startPos = screenTransform.position;
		targetPos = instructionsScreenPosition;
		startTime = Time.time;
		isAnimating = true;
		isWhiteBackgroundAnimatingOn = true;
		isWhiteBackgroundAnimatingOff = false;
		// The play button is re-enabled here because GoToInstructionsFromAboutScreen hides it.
		instructionsScreenPlayButton.enabled = true;
	}

	public virtual void GoToUnlockablesScreen()
	{
		startPos = screenTransform.position;
		targetPos = unlockablesScreenPosition;
		startTime = Time.time;
		isAnimating = true;
		isWhiteBackgroundAnimatingOn = true;
		isWhiteBackgroundAnimatingOff = false;
	}

	/// <summary>
	/// Jumps to the instructions screen with no slide and cancels any running slide or fade. The
	/// overlay keeps its current alpha, and the play button is hidden.
	/// </summary>
	public virtual void GoToInstructionsFromAboutScreen()
	{
		instructionsScreenPlayButton.enabled = false;
		screenTransform.position = instructionsScreenPosition;
		isAnimating = false;
		isWhiteBackgroundAnimatingOn = false;
		isWhiteBackgroundAnimatingOff = false;
	}

	/// <summary>
	/// Moves only one theme per swipe, whatever the distance. With current theme 0 and newIndex 2,
	/// the result is theme 1. An equal index does nothing.
	/// </summary>
	public virtual void ProcessSwipe(int newIndex)
	{
		if (newIndex > currentTheme)
		{
			SwapThemeUp();
		}
		else if (newIndex < currentTheme)
		{
			SwapThemeDown();
		}
	}

	public virtual void SwapThemeDown()
	{
		SwapTheme(currentTheme - 1, true);
	}

	public virtual void SwapThemeUp()
	{
		SwapTheme(currentTheme + 1, true);
	}

	/// <summary>
	/// Out-of-range requests leave the visuals untouched. Below 0 becomes 0, and at or past the
	/// skybox count keeps the current theme. With three skyboxes and current 2, SwapThemeUp passes
	/// 3 and the theme stays 2. The resulting index is always saved, so it is restored on the next
	/// launch.
	/// </summary>
	public virtual void SwapTheme(int theTheme, bool animateMove)
	{
		if (theTheme < 0)
		{
			theTheme = 0;
		}
		else if (theTheme >= themeSkyboxes.Length)
		{
			theTheme = currentTheme;
		}
		else
		{
			environmentalParticlesEmitter.renderer.material = themeEnvironmentalParticleMaterial[theTheme];
			RenderSettings.skybox = themeSkyboxes[theTheme];
		}
		currentTheme = theTheme;
		PlayerPrefs.SetInt("theme", currentTheme);
	}

	public virtual void Main()
	{
	}

	public GameObject infoPopup;

	private bool needInfoPopup;

	/// <summary>
	/// Holds the popup texts queued by the version migration in Awake, consumed in order by
	/// AnnounceNextInfo.
	/// </summary>
	private UnityScript.Lang.Array infoPopupText;

	private bool isAnnouncing;

	public GUITexture liteGUITexture;

	public GUITexture loadingScreen;

	public GUITexture splashScreen;

	public GUITexture playButtonGUI;

	public GUITexture unlockablesButtonGUI;

	public GUITexture optionsButtonGUI;

	public GUITexture aboutButtonGUI;

	public GUITexture instructionsScreenPlayButton;

	public GUITexture whiteGUIBackground;

	private Transform screenTransform;

	private Vector3 startPos;

	private Vector3 targetPos;

	private Vector3 mainScreenPosition;

	private Vector3 aboutScreenPosition;

	private Vector3 optionsScreenPosition;

	private Vector3 instructionsScreenPosition;

	private Vector3 unlockablesScreenPosition;

	private bool isAnimating;

	private bool isWhiteBackgroundAnimatingOn;

	private bool isWhiteBackgroundAnimatingOff;

	private float whiteBackgroundTransAmount;

	/// <summary>
	/// Holds the start time of the loading cycle until the first GoTo call reuses it as the start
	/// time of a screen slide.
	/// </summary>
	private float startTime;

	private float animationLength;

	private Touch touch;

	private int i;

	public Material[] themeSkyboxes;

	public Transform themeTitleObjectControllerTransform;

	public ParticleEmitter environmentalParticlesEmitter;

	public Material[] themeEnvironmentalParticleMaterial;

	public float distanceBetweenTitleObjects;

	/// <summary>
	/// Index into themeSkyboxes and themeEnvironmentalParticleMaterial. Both arrays are indexed
	/// with the same value, so they must be parallel.
	/// </summary>
	private int currentTheme;

	private bool animatingTitleObjects;

	private bool animatingTitleObjectsBounceBack;

	private float titleBoxAnimStartTime;

	private float titleBoxAnimStartX;

	private float titleBoxAnimEndX;

	private bool isLoading;

	/// <summary>
	/// Counts the themes applied so far during loading, and ends loading when it reaches the skybox
	/// count.
	/// </summary>
	private int themeCounter;

	public SwipeSurface swipeSurface;

	private float damping;

	private float maxSpeed;

	private Vector3 curVelocity;

	public bool liteVersion;
}
