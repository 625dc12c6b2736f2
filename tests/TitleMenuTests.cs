/*
 * Covers the title level: first-run defaults, the splash, upgrade popups, the about, options and
 * unlockables screens, and theme swiping. Each test opens the title with StartTitle or by loading
 * it directly, clicks or drags at the same fractional positions Shown gives for each control, then
 * checks saved PlayerPrefs and the text Shown lists.
 */
using UnityEngine;
using Xunit;

public class TitleMenuTests : GameTest
{
	[Fact]
	public void FirstRunWritesDefaultsAndPlayGoesThroughTheInstructionsOnce()
	{
		StartTitle();
		// A first launch writes these defaults, including the Trampoline's 150 m unlock height,
		// starts on theme 0, and is past the splash after StartTitle's one-second wait.
		Assert.Equal("1.0.6", PlayerPrefs.GetString("version"));
		Assert.Equal(1, PlayerPrefs.GetInt("right_handed"));
		Assert.Equal(1, PlayerPrefs.GetInt("metric"));
		Assert.Equal(150, PlayerPrefs.GetInt("unlockHeight_Trampoline"));
		Assert.Equal(6, PlayerPrefs.GetInt("numberOfUnlockableItems"));
		Assert.Equal("skybox 0", RenderSettings.skybox.name);
		Assert.DoesNotContain("SplashScreen", Shown);

		// The first Play goes through the instructions and sets played_before; on a later title
		// visit Play loads the level directly.
		Do("click 0.5 0.42", "wait 0.5");
		Assert.Contains("InstructionsPlayButton (0.50, 0.25)", Shown);
		Do("click 0.5 0.25");
		Assert.Equal("main_level", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("played_before"));

		Application.LoadLevel("title_menu");
		Do("wait 1", "click 0.5 0.42");
		Assert.Equal("main_level", Application.loadedLevelName);
	}

	[Fact]
	public void EachLaunchSeedsTheRandomNumbersAfresh()
	{
		StartTitle();
		float first = Random.value;
		// Two launches with the engine reset between them must not start the random numbers at the
		// same value.
		Engine.Reset();
		StartTitle();
		Assert.NotEqual(first, Random.value);
	}

	[Fact]
	public void SplashStaysWhileEachThemeIsPreloaded()
	{
		Levels.Register(false);
		Application.LoadLevel("title_menu");
		// After half a second the splash is still up; a click where the options button sits does
		// not open options, and by a full second the main screen shows.
		Do("wait 0.5");
		Assert.Contains("SplashScreen (0.50, 0.50)", Shown);
		Do("click 0.5 0.22", "wait 0.5");
		Assert.Contains("PlayButton (0.50, 0.42)", Shown);
	}

	[Fact]
	public void UpgradeFromOneOhOhShowsTwoPopupsAndSwipingWaitsForTheLast()
	{
		Levels.Register(false);
		PlayerPrefs.SetString("version", "1.0.0");
		PlayerPrefs.SetInt("metric", 0);
		StartTitle();
		// Upgrading from 1.0.0 keeps the saved metric 0, adds music_on, and shows the first of two
		// popups.
		Assert.Equal(0, PlayerPrefs.GetInt("metric"));
		Assert.Equal(1, PlayerPrefs.GetInt("music_on"));
		Assert.Contains("Now the nuts you", Get<GUIText>("PopupText").text);

		// A swipe while a popup is open leaves the theme at 0; after both popups are closed with
		// (0.5, 0.25), the same swipe moves it to 1.
		Do("drag 0.2 0.62 0.9 0.62", "wait 0.5");
		Assert.Equal(0, PlayerPrefs.GetInt("theme"));

		Do("click 0.5 0.25", "wait 1");
		Assert.Contains("music or sound effects", Get<GUIText>("PopupText").text);
		Do("click 0.5 0.25", "wait 0.5");
		Assert.Null(Find("InfoPopup(Clone)"));
		Do("drag 0.2 0.62 0.9 0.62", "wait 0.5");
		Assert.Equal(1, PlayerPrefs.GetInt("theme"));
	}

	[Fact]
	public void AboutLeadsToTheInstructionsWithoutTheirPlayButton()
	{
		StartTitle();
		// About at (0.5, 0.12) leads to an instructions button; instructions reached this way have
		// no Play button, so (0.5, 0.25) stays in the title level.
		Do("click 0.5 0.12", "wait 0.5");
		Assert.Contains("InstructionsButton (0.50, 0.30)", Shown);
		Do("click 0.5 0.3", "wait 0.1");
		Assert.Contains("InstructionsText (0.50, 0.70)", Shown);
		Assert.DoesNotContain("InstructionsPlayButton", Shown);
		Do("click 0.5 0.25", "wait 0.1");
		Assert.Equal("title_menu", Application.loadedLevelName);
	}

	/// <summary>
	/// Each case pairs a main-screen button's height with an element only its screen shows; the
	/// back button at (0.15, 0.06) must bring back Play and leave the menu's root at the origin.
	/// </summary>
	[Theory]
	[InlineData("0.12", "AboutText (0.50, 0.70)")]
	[InlineData("0.22", "MusicText (0.35, 0.50)")]
	[InlineData("0.32", "UnlockableStatus Spring (0.80, 0.20)")]
	public void EachScreenShowsAndItsBackButtonReturnsToTheMainScreen(string button, string shown)
	{
		StartTitle();
		Do("click 0.5 " + button, "wait 0.5");
		Assert.Contains(shown, Shown);
		Assert.DoesNotContain("PlayButton (0.50, 0.42)", Shown);
		Do("click 0.15 0.06", "wait 0.5");
		Assert.Contains("PlayButton (0.50, 0.42)", Shown);
		Assert.Equal(Vector3.zero.ToString(), Find("TitleMenu").transform.position.ToString());
	}

	[Fact]
	public void OptionSwitchesSaveAndShowTheirState()
	{
		StartTitle();
		Do("click 0.5 0.22", "wait 0.5");
		Assert.Contains("RightHandedSwitch (0.80, 0.80) on", Shown);
		// The four switches sit at heights 0.8, 0.65, 0.5 and 0.35 for right-handed, sound
		// effects, music and metric; each click saves and relabels with no wait, and sound effects
		// off also mutes the forest ambience.
		Do("click 0.8 0.8", "click 0.8 0.65", "click 0.8 0.5", "click 0.8 0.35");
		Assert.Equal(0, PlayerPrefs.GetInt("right_handed"));
		Assert.Equal(0, PlayerPrefs.GetInt("sound_effects_on"));
		Assert.Equal(0, PlayerPrefs.GetInt("music_on"));
		Assert.Equal(0, PlayerPrefs.GetInt("metric"));
		Assert.True(Get<AudioSource>("ForestAmbience").mute);
		Assert.Contains("MusicSwitch (0.80, 0.50) off", Shown);
		Assert.Contains("left side of screen", Shown);
		Assert.Contains("measured in feet (ft)", Shown);

		// Reloading the title shows the saved off states; turning sound effects back on unmutes
		// the ambience.
		Application.LoadLevel("title_menu");
		Do("wait 1", "click 0.5 0.22", "wait 0.5");
		Assert.Contains("SoundFXSwitch (0.80, 0.65) off", Shown);
		Do("click 0.8 0.65");
		Assert.Equal(1, PlayerPrefs.GetInt("sound_effects_on"));
		Assert.False(Get<AudioSource>("ForestAmbience").mute);
	}

	[Fact]
	public void UnlockablesShowLockedRowsAndGoalsInTheChosenUnit()
	{
		Levels.Register(false);
		// With unlockable0 saved, the Trampoline row shows as unlocked in the dark font, while
		// locked rows use the light font.
		PlayerPrefs.SetInt("unlockable0", 1);
		StartTitle();
		Do("click 0.5 0.32", "wait 0.5");
		Assert.Equal("UNLOCKED", Get<GUIText>("UnlockableStatus Trampoline").text);
		Assert.Equal("dark font", Get<GUIText>("Unlockable Trampoline").material.name);
		Assert.Equal("LOCKED", Get<GUIText>("UnlockableStatus Red Fire Nut").text);
		Assert.Equal("light font", Get<GUIText>("UnlockableStatus Red Fire Nut").material.name);
		Assert.Contains("UnlockableGoal Trampoline (0.30, 0.80) \"Reach height of 150m\"", Shown);
		Assert.Contains("\"Destroy 5 enemies\"", Shown);
		Assert.Contains("\"Collect 50 nuts\"", Shown);

		// Switching to feet converts each goal with RoundToInt(m × 3.28084): 150 m gives 492ft and
		// 1500 m gives 4921ft.
		Do("click 0.15 0.06", "wait 0.5", "click 0.5 0.22", "wait 0.5", "click 0.8 0.35", "wait 0.1");
		Assert.Equal("Reach height of 492ft", Get<GUIText>("UnlockableGoal Trampoline").text);
		Assert.Equal("Reach height of 4921ft", Get<GUIText>("UnlockableGoal Invincible Nut").text);
	}

	[Fact]
	public void ALongSwipeChangesTheThemeAndAShortOneOrOnePastAnEndBouncesBack()
	{
		StartTitle();
		// A long swipe from 0.2 to 0.9 moves forward one theme and changes the skybox; a short one
		// from 0.4 to 0.5 springs back.
		Do("drag 0.2 0.62 0.9 0.62", "wait 0.5");
		Assert.Equal(1, PlayerPrefs.GetInt("theme"));
		Assert.Equal("skybox 1", RenderSettings.skybox.name);
		Assert.Contains("ThemeTitle Autumn (0.50, 0.62)", Shown);

		Do("drag 0.4 0.62 0.5 0.62", "wait 0.5");
		Assert.Equal(1, PlayerPrefs.GetInt("theme"));
		Assert.Contains("ThemeTitle Autumn (0.50, 0.62)", Shown);

		// Two backward swipes from theme 1 reach 0 and then stay there; four forward swipes from 0
		// stop at 3, the last theme.
		Do("drag 0.9 0.62 0.2 0.62", "wait 0.5", "drag 0.9 0.62 0.2 0.62", "wait 0.5");
		Assert.Equal(0, PlayerPrefs.GetInt("theme"));
		Assert.Contains("ThemeTitle Forest (0.50, 0.62)", Shown);

		for (int i = 0; i < 4; i++) Do("drag 0.2 0.62 0.9 0.62", "wait 0.5");
		Assert.Equal(3, PlayerPrefs.GetInt("theme"));
		Assert.Contains("ThemeTitle Night (0.50, 0.62)", Shown);
	}
}
