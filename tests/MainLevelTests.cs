/*
 * Plays the full main level the way a player reaches it: each test enters with Play, drives the
 * level with typed commands, lifts and objects moved onto the player, and checks the HUD, saved
 * settings, audio and spawned objects. Several tests preset PlayerPrefs before Play so the title
 * starts from a chosen saved state. Climb, CollectNuts and HitByEnemy raise the player in 40-unit
 * steps until the level has spawned the wanted object, then move that object's trigger onto him.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MainLevelTests : GameTest
{
	[Fact]
	public void LevelStartsBehindTheLoadingScreenThenFadesIn()
	{
		// Clicks Play, then the Play button of the instructions that a first run shows, and stops
		// before the loading screen clears so its first half second can be checked.
		StartTitle();
		Do("click 0.5 0.42", "wait 0.5", "click 0.5 0.25");
		Assert.Equal("main_level", Application.loadedLevelName);
		Assert.Contains("LoadingScreen (0.50, 0.50)", Shown);
		Assert.Contains("HeightValue (0.30, 0.96) \"0m\"", Shown);
		Assert.Contains("NutsValue (0.30, 0.91) \"0\"", Shown);
		Assert.Equal(0, AudioListener.volume);
		// Trunk sections and branches already exist while the loading screen is still up.
		Assert.True(Count("TreeSection(Clone)") >= 2);
		Assert.True(Tagged("Branch").Length >= 4);

		Do("wait 0.5");
		Assert.DoesNotContain("LoadingScreen", Shown);
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal(1, Count("FadeFromWhite(Clone)"));
		Assert.True(Get<AudioSource>("Music").isPlaying);
		Assert.Contains("Player(Clone) [Player]", Shown);
	}

	[Fact]
	public void PlayerBouncesOnBranchesAndSteersAroundTheTree()
	{
		Play();
		Do("wait 2");
		Assert.True(Level.GetPlayerMaxHeight() >= 17, "bounced off the branch at 7 up to 17");
		// The HUD shows the whole-metre maximum, since a first run leaves the metric setting at 1.
		Assert.Equal(Level.GetPlayerMaxHeight() + "m", Get<GUIText>("HeightValue").text);

		// Steering right for half a second moves the angle into 300 to 320, and steering left as
		// long brings it back near 360.
		Do("steer 1", "wait 0.5", "steer 0");
		Assert.InRange(Player.GetPlayerAngle(), 300, 320);
		Vector3 p = Player.transform.position;
		// Only x and z count, so this is the distance from the trunk's vertical axis, which stays
		// near 11 while he circles it.
		Assert.InRange(new Vector3(p.x, 0, p.z).magnitude, 10.9f, 11.1f);
		Do("steer -1", "wait 0.5", "steer 0");
		Assert.InRange(Player.GetPlayerAngle(), 355, 360.1f);
	}

	[Fact]
	public void TreeAndBranchesGrowAboveAndAreRemovedBelow()
	{
		Play();
		int trunks = Count("TreeSection(Clone)");
		Lift(120);
		Do("wait 0.5");
		// Lifting to 120 removes low sections and builds new ones, so the count may drop by at
		// most one: count > trunks - 2 means count >= trunks - 1.
		Assert.True(Count("TreeSection(Clone)") > trunks - 2);
		Assert.Contains(Tagged("Trunk"), t => t.transform.position.y >= 80);
		// Branches must already reach above 140, 20 above the player, while none remain below 40
		// and no trunk below 0.
		Assert.Contains(Tagged("Branch"), b => b.transform.position.y > 140);
		Assert.DoesNotContain(Tagged("Branch"), b => b.transform.position.y < 40);
		Assert.DoesNotContain(Tagged("Trunk"), t => t.transform.position.y < 0);
	}

	[Fact]
	public void NutsAreCountedAndTheCountFlashesAtZero()
	{
		// The saved settings match those a first run writes, but with metric 0, so heights read in
		// feet: a maximum of 17 m shows as RoundToInt(17 × 3.28084) = 56ft.
		Levels.Register(false);
		PlayerPrefs.SetString("version", "1.0.6");
		PlayerPrefs.SetInt("numberOfUnlockableItems", 6);
		PlayerPrefs.SetInt("metric", 0);
		Play();
		GUIText nuts = Get<GUIText>("NutsValue");
		var alphas = new System.Collections.Generic.HashSet<float>();
		// Sampling the count's alpha every 0.02 s over 20 frames sees only fully shown and fully
		// hidden, which is the flash while no nut is held.
		for (int i = 0; i < 20; i++) { Do("wait 0.02"); alphas.Add(nuts.material.color.a); }
		Assert.Equal(new[] { 0f, 1f }, alphas.OrderBy(a => a));
		Assert.Equal(Mathf.RoundToInt(Level.GetPlayerMaxHeight() * 3.28084f) + "ft", Get<GUIText>("HeightValue").text);

		CollectNuts(1);
		Assert.Equal("1", nuts.text);
		Assert.Equal(1, Level.GetNumNuts());
		// Once a nut is held the flashing stops and the alpha settles at 1.
		Do("wait 0.3");
		Assert.Equal(1, nuts.material.color.a);
	}

	/// <summary>
	/// Each pass climbs until a plain nut (special mode empty) exists, moves it onto the player,
	/// and gives one short wait for the pickup to register.
	/// </summary>
	static void CollectNuts(int count)
	{
		for (int i = 0; i < count; i++) {
			BringToPlayer(Climb("Nut", n => n.GetComponent<nutBehavior_Script>().GetSpecialMode() == ""));
			Do("wait 0.05");
		}
	}

	/// <summary>
	/// Takes the first enemy the climb finds, whatever its kind.
	/// </summary>
	static void HitByEnemy()
	{
		BringToPlayer(Climb("Enemy", e => true));
		Do("wait 0.05");
	}

	[Fact]
	public void EnemyHitCostsTheNutsAndFlickersThenKillsWithNoNutsLeft()
	{
		Play();
		CollectNuts(3);
		int nuts = Level.GetNumNuts();
		Assert.True(nuts >= 3);
		HitByEnemy();
		Assert.Equal(0, Level.GetNumNuts());
		// Each lost nut spawns one NutLoss object, capped at 15: with 20 nuts there would be 15.
		Assert.Equal(System.Math.Min(nuts, 15), Count("NutLoss(Clone)"));
		Assert.Equal("lose nuts", Get<AudioSource>("NutsLossSound").clip.name);
		Assert.True(Player.animation["hit_enemy"].enabled);
		var shown = new System.Collections.Generic.HashSet<bool>();
		// The body's renderer is sampled every 0.02 s; seeing both enabled and disabled shows the
		// hit flicker.
		for (int i = 0; i < 20; i++) { Do("wait 0.02"); shown.Add(Get<Renderer>("PlayerBody").enabled); }
		Assert.Equal(2, shown.Count);

		// A second hit this soon, with no nuts left, still plays the nut-loss clip; only a hit
		// after two more seconds of climbing plays the death clip.
		HitByEnemy();
		Assert.Equal("lose nuts", Get<AudioSource>("NutsLossSound").clip.name);
		// KeepClimbing keeps a branch under the falling player so the run does not end by falling
		// before the third hit.
		KeepClimbing(2);
		HitByEnemy();
		Assert.Equal("die", Get<AudioSource>("NutsLossSound").clip.name);
		// After the fatal hit, steering no longer changes the angle, and three seconds later the
		// player object is gone and Play Again shows.
		float angle = Player.GetPlayerAngle();
		Do("steer 1", "wait 0.2", "steer 0");
		Assert.Equal(angle, Player.GetPlayerAngle());
		Do("wait 3");
		Assert.Null(Find("Player(Clone)"));
		Assert.Contains("PlayAgainButton (0.50, 0.20)", Shown);
	}

	[Fact]
	public void BirdsAndSnakesMoveAroundTheTree()
	{
		Play();
		// Each kind is climbed for until one exists; one frame must move it between 0.05 and 0.5
		// units with its height unchanged, so it travels level.
		foreach (string name in new[] { "Snake(Clone)", "FlyingBird(Clone)" }) {
			GameObject enemy = Climb("Enemy", e => e.name == name);
			Vector3 from = enemy.transform.position;
			Engine.RunFrame();
			Assert.InRange((enemy.transform.position - from).magnitude, 0.05f, 0.5f);
			Assert.Equal(from.y, enemy.transform.position.y);
		}
		GameObject nest = Climb("Enemy", e => e.name == "BirdInNest(Clone)");
		Assert.True(nest.GetComponent<BirdinNestBehavior>().birdAnimation["idle"].enabled);
	}

	/// <summary>Starts a level where the power-up nut was unlocked in an earlier run, and collects one.</summary>
	static void CollectPowerUp(string mode, int unlockable)
	{
		// Unlockable indexes used by the callers: 2 for BLUESHIELD, 3 for INVINCIBLE, 4 for
		// LIGHTNING; the flag is saved before Play so the title starts with it set.
		Levels.Register(false);
		PlayerPrefs.SetInt("unlockable" + unlockable, 1);
		Play();
		BringToPlayer(Climb("Nut", n => n.GetComponent<nutBehavior_Script>().GetSpecialMode() == mode));
		Do("wait 0.05");
	}

	[Fact]
	public void FirstPowerUpNutFillsTheButtonAndPausesUnderAPopupUntilOk()
	{
		CollectPowerUp("BLUESHIELD", 2);
		Assert.Equal("BLUESHIELD", Get<powerupButton_Behavior>("Powerup_Button").GetMode());
		// The first power-up collected stops time, shows the popup and saves
		// CollectedPowerupBefore, which the later power-up tests preset to 1 and then press Space
		// with no OK click.
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(1, PlayerPrefs.GetInt("CollectedPowerupBefore"));
		Assert.Contains("You've collected", Get<GUIText>("PopupText").text);
		// Space does nothing while the popup holds time at 0.
		Do("key Space");
		Assert.Equal("", Player.GetSpecialMode());

		// After the popup's OK at (0.5, 0.25), time runs again and the button shows the held
		// shield.
		Do("wait 0.5", "click 0.5 0.25", "wait 0.5");
		Assert.Equal(1, Time.timeScale);
		Assert.Contains("Powerup_Button (0.89, 0.07) blue shield", Shown);
		GameObject enemy = Climb("Enemy", e => true);
		float y = Player.transform.position.y;
		// Using the shield empties the button, shows the Shield object and lifts the player 9 to
		// 12 units within 0.3 s.
		Do("key Space");
		Assert.Equal("BLUESHIELD", Player.GetSpecialMode());
		Assert.True(Find("Shield").active);
		Assert.Equal("", Get<powerupButton_Behavior>("Powerup_Button").GetMode());
		Do("wait 0.3");
		Assert.InRange(Player.transform.position.y - y, 9, 12);
		// An enemy touched under the shield is destroyed and the nut count stays at 1.
		BringToPlayer(enemy);
		Do("wait 0.05");
		Assert.False(enemy);
		Assert.Equal(1, Level.GetNumNuts());
		// About a second later the shield has worn off and its object is destroyed.
		Do("wait 1");
		Assert.Equal("", Player.GetSpecialMode());
		Assert.Null(Find("Shield"));
	}

	[Fact]
	public void LightningDestroysEveryEnemy()
	{
		PlayerPrefs.SetInt("CollectedPowerupBefore", 1);
		CollectPowerUp("LIGHTNING", 4);
		// Climbing makes sure at least one enemy exists; the array is taken before Space, so
		// destroyed ones still sit in it and test false.
		Climb("Enemy", e => true);
		GameObject[] enemies = Tagged("Enemy");
		Do("key Space");
		Assert.Equal(1, Count("FullScreenLightning(Clone)"));
		Assert.All(enemies, e => Assert.False(e));
		Do("wait 0.3");
		Assert.Equal(0, Count("FullScreenLightning(Clone)"));
	}

	[Fact]
	public void InvincibleStopsTheMusicForItsOwnLoopAndTheButtonTakesTheNextPowerUp()
	{
		PlayerPrefs.SetInt("CollectedPowerupBefore", 1);
		CollectPowerUp("INVINCIBLE", 3);
		Do("key Space");
		Assert.Equal("INVINCIBLE", Player.GetSpecialMode());
		Assert.False(Get<AudioSource>("Music").isPlaying);
		Assert.True(Get<AudioSource>("InvincibleSound").isPlaying);
		// One caught while the used one still fades out stays on the button.
		GameObject next = (GameObject)Object.Instantiate(Level.nut, Vector3.zero, Quaternion.identity);
		next.GetComponent<nutBehavior_Script>().SetSpecialMode("INVINCIBLE");
		BringToPlayer(next);
		Do("wait 0.3");
		Assert.Contains("Powerup_Button (0.89, 0.07) invincible", Shown);
		// Seven seconds on, invincibility has ended and the level music is back.
		Do("wait 7");
		Assert.Equal("", Player.GetSpecialMode());
		Assert.True(Get<AudioSource>("Music").isPlaying);
	}

	[Fact]
	public void PassingAnUnlockHeightAnnouncesAndSavesItWithFireworks()
	{
		Levels.Register(false);
		// A saved high score of 60 places the ring at 60; passing it at 70 announces the new
		// record and hangs fireworks on that ring.
		PlayerPrefs.SetFloat("high_score", 60);
		Play();
		GameObject ring = Find("HighScoreRing(Clone)");
		Assert.Equal(60, ring.transform.position.y);
		Lift(70);
		Assert.Equal("New High Score!!!", Get<GUIText>("Announcement(Clone)").text);
		Assert.Equal(ring.transform, Find("FireworksRing(Clone)").transform.parent);

		// 160 passes the Trampoline's unlock height of 150, which sets unlockable0 but not
		// unlockable2 and adds a second fireworks ring.
		Lift(160);
		Assert.Equal(1, PlayerPrefs.GetInt("unlockable0"));
		Assert.Equal(0, PlayerPrefs.GetInt("unlockable2"));
		Assert.Equal(2, Count("FireworksRing(Clone)"));
		// The unlock announcement is read only after 2.5 s of kept-up climbing, since the
		// high-score announcement was showing at 70.
		KeepClimbing(2.5f);
		Assert.Equal("You've Unlocked\nThe Trampoline!", Get<GUIText>("Announcement(Clone)").text);
	}

	[Fact]
	public void PauseMenuOpensByButtonOrEscapeAndSwitchesSound()
	{
		Play();
		// (0.92, 0.95) is the pause button; the two clicks at x 0.7 flip the sound-effects and
		// music switches, and the player's height stays put while time is stopped.
		Do("click 0.92 0.95", "wait 0.5");
		Assert.Equal(0, Time.timeScale);
		Assert.True(AudioListener.pause);
		Assert.Contains("ResumeButton (0.50, 0.60)", Shown);
		float y = Player.transform.position.y;
		Do("click 0.7 0.75", "wait 0.5", "click 0.7 0.85", "wait 0.5");
		Assert.Equal(y, Player.transform.position.y);
		Assert.Equal(0, PlayerPrefs.GetInt("sound_effects_on"));
		Assert.Equal(0, PlayerPrefs.GetInt("music_on"));
		Assert.Contains("PauseMusicSwitch (0.70, 0.85) off", Shown);
		Do("click 0.5 0.6", "wait 0.5");
		Assert.Equal(1, Time.timeScale);
		Assert.DoesNotContain("ResumeButton", Shown);

		Do("key Escape", "wait 0.5");
		Assert.Equal(0, Time.timeScale);
		Do("key Escape", "wait 0.5");
		Assert.Equal(1, Time.timeScale);

		// The menu stays open after pause off, so its (0.5, 0.5) button leads to the title, which
		// puts time scale back to 1.
		Do("pause on", "wait 0.5");
		Assert.Equal(0, Time.timeScale);
		Do("pause off", "wait 0.5", "click 0.5 0.5", "wait 0.1");
		Assert.Equal("title_menu", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void LosingFocusPausesTheGame()
	{
		Play();
		// Losing focus opens the pause menu; Resume at (0.5, 0.6) restarts time.
		Do("focus off", "wait 0.5");
		Assert.Contains("ResumeButton (0.50, 0.60)", Shown);
		Do("focus on", "click 0.5 0.6", "wait 0.5");
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void SoundSwitchesMuteEveryVolumeControlledSource()
	{
		Levels.Register(false);
		PlayerPrefs.SetString("version", "1.0.6");
		PlayerPrefs.SetInt("numberOfUnlockableItems", 6);
		// Music starts off and sound effects on; toggling both in the pause menu reverses every
		// source.
		PlayerPrefs.SetInt("music_on", 0);
		PlayerPrefs.SetInt("sound_effects_on", 1);
		Play();
		Assert.True(Get<AudioSource>("Music").mute);
		Assert.False(Get<AudioSource>("PlayerSound").mute);
		Do("click 0.92 0.95", "wait 0.5", "click 0.7 0.75", "wait 0.5", "click 0.7 0.85");
		foreach (string name in new[] { "PlayerSound", "InvincibleSound", "BranchItemSound", "NutsLossSound", "Powerup_Button" })
			Assert.True(Get<AudioSource>(name).mute, name);
		// The mute setting reaches every branch's own source, not only the named ones.
		Assert.All(Tagged("Branch"), b => Assert.True(b.GetComponent<AudioSource>().mute));
		Assert.False(Get<AudioSource>("Music").mute);
	}

	[Fact]
	public void FallingOutOfViewShowsTheEndScreenAndSavesTheHighScore()
	{
		Play();
		// Climbing to 50 first gives a maximum height to save; falling to -20 ends the run within
		// 0.1 s.
		Lift(50);
		Do("wait 0.5");
		Lift(-20);
		Do("wait 0.1");
		Assert.Null(Find("Player(Clone)"));
		int height = Level.GetPlayerMaxHeight();
		Assert.Equal((float)height, PlayerPrefs.GetFloat("high_score"));
		// The badge shows because this fresh run beats the saved score of 0.
		Assert.True(Get<GUITexture>("HighScoreBadge").enabled);
		Assert.DoesNotContain("PauseButton", Shown);
		Assert.DoesNotContain("HeightValue (0.30", Shown);
		Assert.DoesNotContain("UnlockedValue", Shown);
		// The end height counts up: straight after the fall it is below the final value, and 1.5 s
		// later it shows the full height.
		int shown = int.Parse(Get<GUIText>("EndHeightValue").text.TrimEnd('m'));
		Assert.InRange(shown, 0, height - 1);
		Do("wait 1.5");
		Assert.Equal(height + "m", Get<GUIText>("EndHeightValue").text);
		Assert.Equal(height + "m", Get<GUIText>("EndHighScoreValue").text);
		Assert.Equal("end theme", Get<AudioSource>("Music").clip.name);

		// (0.5, 0.2) is Play Again; falling at once leaves the badge off since the first run's
		// score is not beaten, and (0.5, 0.11) returns to the title.
		Do("click 0.5 0.2", "wait 0.5");
		Assert.Equal("main_level", Application.loadedLevelName);
		Lift(-20);
		Do("wait 0.1");
		Assert.False(Get<GUITexture>("HighScoreBadge").enabled);
		Do("click 0.5 0.11", "wait 0.1");
		Assert.Equal("title_menu", Application.loadedLevelName);
	}

	[Fact]
	public void GameOverTriggerEndsTheRunAndListsWhatWasUnlocked()
	{
		Play();
		Lift(160);
		// Moving the trigger onto the player ends the run at once; the end screen lists the
		// Trampoline, passed on the way to 160, with a trailing " / ".
		Find("Game_Over_Trigger").transform.position = Player.transform.position;
		Do("wait 0.1");
		Assert.Null(Find("Player(Clone)"));
		Assert.Contains("UnlockedValue (0.50, 0.35) \"The Trampoline / \"", Shown);
	}

	[Fact]
	public void BreakingPlatformBreaksAfterABounceAndMovingPlatformsMove()
	{
		Play();
		// Waiting until the player falls makes him land on the platform rather than pass it going
		// up.
		UntilFalling();
		GameObject platform = (GameObject)Object.Instantiate(Level.breakingPlatforms[0], Vector3.zero, Quaternion.identity);
		BringToPlayer(platform);
		Do("wait 0.05");
		// The bounce sends him up faster than 25, the platform's collider turns off and every
		// plank becomes physics-driven; 3.1 s later the platform is destroyed.
		Assert.True(Player.GetYVelocity() > 25);
		Assert.False(platform.GetComponent<Collider>().enabled);
		Assert.All(platform.GetComponent<breakingPlatform_Behavior>().plankRigidbody, plank => Assert.False(plank.isKinematic));
		Do("wait 3.1");
		Assert.False(platform);

		GameObject moving = (GameObject)Object.Instantiate(Level.movingPlatforms[0], new Vector3(0, 50, 6), Quaternion.identity);
		Do("wait 0.1");
		float y = moving.transform.position.y;
		Do("wait 0.1");
		// Over 0.1 s the moving platform's height changes by 0.01 to 0.21 units.
		Assert.InRange(Mathf.Abs(moving.transform.position.y - y), 0.01f, 0.21f);
	}

	[Fact]
	public void GuiHelpersShowFramesPerSecondOutlinesPopOnAndFadeIn()
	{
		StartTitle();
		// The title text exists as five GUIText objects; hiding then showing it through
		// guiTextBehavior must leave all five enabled.
		Assert.Equal(5, Object.FindObjectsOfType(typeof(GUIText)).Count(t => ((GUIText)t).text == "Climb the Tree"));
		Get<guiTextBehavior>("GameTitle").HideText();
		Get<guiTextBehavior>("GameTitle").ShowText();
		Assert.Equal(5, Object.FindObjectsOfType(typeof(GUIText)).Count(t => ((GUIText)t).enabled && ((GUIText)t).text == "Climb the Tree"));
		Do("click 0.5 0.42", "wait 0.5", "click 0.5 0.25", "wait 1");
		Assert.Equal("60.00", Get<GUIText>("FPS").text);
		Do("key Escape", "wait 0.5", "key Escape");
		var rates = new System.Collections.Generic.HashSet<string>();
		// The frames after closing the pause menu must give a rate below 60 at least once but
		// never NaN.
		for (int i = 0; i < 60; i++) { Engine.RunFrame(); rates.Add(Get<GUIText>("FPS").text); }
		Assert.DoesNotContain("NaN", rates);
		Assert.Contains(rates, r => float.Parse(r, System.Globalization.CultureInfo.InvariantCulture) < 60);

		Lift(-20);
		// The Game Over graphic pops on: partway in, its x scale is between 0.1 and 0.9, at 0.12 s
		// it overshoots 0.6, and by 0.32 s it rests at (0.6, 0.08, 1) with its background fully
		// opaque.
		Vector3 full = new Vector3(0.6f, 0.08f, 1);
		Transform gameOver = Find("GameOver").transform;
		Assert.InRange(gameOver.localScale.x, 0.1f, 0.9f);
		Assert.InRange(Get<GUITexture>("EndBackground").color.a, 0.1f, 0.9f);
		Do("wait 0.12");
		Assert.True(gameOver.localScale.x > full.x);
		Do("wait 0.2");
		Assert.Equal(full.ToString(), gameOver.localScale.ToString());
		Assert.Equal(1, Get<GUITexture>("EndBackground").color.a);
	}
}
