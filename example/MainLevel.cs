// The host's part: the main level and the two lite-build screens, built in code with blank art.
using System;
using UnityEngine;

public static partial class Levels
{
	static AudioSource Sound(GameObject on, AudioSourceTypes type)
	{
		// Each source gets an audioSourceVolumeController with its type on the same object; only
		// the AudioSource is returned.
		var source = on.AddComponent<AudioSource>();
		on.AddComponent<audioSourceVolumeController>().audioType = type;
		return source;
	}

	static Renderer Model(string name, Transform parent, float x, float y, float z)
	{
		// Each model gets its own new Material named after the object, so no two models share a
		// material.
		var model = Make(name, parent, x, y, z).AddComponent<Renderer>();
		model.material = Material(name);
		return model;
	}

	static SphereCollider Trigger(GameObject on, Vector3 center, float radius)
	{
		// The center is in the object's local space, so Piece's (0, 0, 5) sits 5 out from the
		// piece's origin.
		var trigger = on.AddComponent<SphereCollider>();
		trigger.center = center;
		trigger.radius = radius;
		return trigger;
	}

	static ParticleEmitter Emitter(string name, Transform parent)
	{
		// Always placed at the parent's origin, or at the world origin when the parent is null, as
		// for the level's environmental particles.
		GameObject go = Make(name, parent, 0, 0);
		go.AddComponent<Renderer>();
		return go.AddComponent<ParticleEmitter>();
	}

	static particleChildrenActivatorScript Activator(string name, Transform parent)
	{
		// The emitter and the light are each one-element arrays of children; the light child is a
		// bare GameObject with no component added.
		var activator = Make(name, parent, 0, 0).AddComponent<particleChildrenActivatorScript>();
		activator.childParticleEmitters = new[] { Emitter(name + " emitter", activator.transform) };
		activator.childLightSources = new[] { Make(name + " light", activator.transform, 0, 0) };
		return activator;
	}

	/// <summary>A piece on the trunk's surface: its trigger sits where the player orbits, 5 out along its angle.</summary>
	static branchController_Script Piece(string name, string tag, float triggerRadius)
	{
		GameObject root = Make(name, null, 0, 0);
		root.tag = tag;
		Trigger(root, new Vector3(0, 0, 5), triggerRadius);
		var piece = root.AddComponent<branchController_Script>();
		// leafEmitter starts as an empty array rather than null; only Branch replaces it, with a
		// single emitter.
		piece.leafEmitter = new ParticleEmitter[0];
		return piece;
	}

	static GameObject Branch()
	{
		branchController_Script branch = Piece("Branch", "Branch", 2);
		// The bark sits at 2.5, halfway out to the leaf ball at 5, where the trigger is.
		branch.branchObj = Model("Bark", branch.transform, 0, 0, 2.5f).gameObject;
		branch.leavesObj = Model("LeafBall", branch.transform, 0, 0, 5).gameObject;
		branch.leafEmitter = new[] { Emitter("LeafEmitter", branch.transform) };
		branch.audioSource = Sound(branch.gameObject, AudioSourceTypes.SoundEffect);
		return Engine.MakePrefab(branch.gameObject);
	}

	static branchController_Script Platform(string name)
	{
		// This is not a prefab yet: callers add their own behaviours first and then call
		// MakePrefab on it.
		branchController_Script platform = Piece(name, "Platform", 2);
		Renderer leaves = Model("PlatformLeaves", platform.transform, 0, 0, 5);
		// Two material slots that both hold the one Material that Model created.
		leaves.materials = new[] { leaves.material, leaves.material };
		platform.platformLeavesObject = leaves.gameObject;
		return platform;
	}

	static GameObject Enemy(string name, Obstacle[] obstacles, int index, float minimumHeight)
	{
		// Writes the obstacle into obstacles[index] and returns the bare enemy; the caller adds
		// the enemy's scripts, and MainLevel turns all three into prefabs later.
		branchController_Script enemy = Piece(name, "Enemy", 1.5f);
		obstacles[index] = new Obstacle { name = name, minimumHeight = minimumHeight, enemyObject = enemy.gameObject };
		return enemy.gameObject;
	}

	static Animation Clips(GameObject on, params string[] names)
	{
		var animation = on.AddComponent<Animation>();
		// Every clip gets a length of 0.5. The last argument is true only for slither, fly, idle
		// and shield_fly, so squawk, jump_up, jump_down and hit_enemy get false.
		foreach (string clip in names) animation.AddClip(clip, 0.5f, clip == "slither" || clip == "fly" || clip == "idle" || clip == "shield_fly");
		return animation;
	}

	static GameObject Fade(string name, bool fadeIn)
	{
		GUITexture white = Texture(name, null, 0.5f, 0.5f, 1, 1);
		white.color = new Color(1, 1, 1, 1);
		// No script among the game's fades white out: that fade is a blank placeholder.
		white.enabled = fadeIn;
		// Only a fade-in gets a guiPopOnBehavior (FadeIn, animationLength 1, animateOnLoad). A
		// fade built with false is a disabled white texture with no behaviour.
		if (fadeIn) {
			var fade = With<guiPopOnBehavior>(white);
			fade.popUpOrFade = popUpValues.FadeIn;
			fade.animationLength = 1;
			fade.animateOnLoad = true;
		}
		return Engine.MakePrefab(white.gameObject);
	}

	/// <summary>A particle object that goes once it has no children.</summary>
	static GameObject Particles(string name)
	{
		// This is not a prefab; callers turn it into one, as with Sparkle, SmokePuff and Firework.
		GameObject go = Make(name, null, 0, 0);
		go.AddComponent<sparkleParticleBehavior_Script>();
		return go;
	}

	static GameObject PlayerPrefab()
	{
		GameObject root = Make("Player", null, 0, 0);
		root.tag = "Player";
		// The player root gets a kinematic body and a radius 0.5 sphere collider at its centre.
		root.AddComponent<Rigidbody>().isKinematic = true;
		Trigger(root, Vector3.zero, 0.5f);
		Clips(root, "jump_up", "jump_down", "hit_enemy", "shield_fly");
		var player = root.AddComponent<_playerControl_Script>();
		player.fadeFromWhiteGUI_Half_Sec = Fade("FadeFromWhiteHalfSecond", false);
		Renderer body = Model("PlayerBody", root.transform, 0, 0, 0);
		// The visibility script keeps a back reference to the player script, which is added before
		// the body so it can be assigned here.
		body.gameObject.AddComponent<_playerVisibility_Script>().playerControlScript = player;
		player.playerRenderer = body;
		player.shieldObject = Model("Shield", root.transform, 0, 0, 0).gameObject;
		player.billboardObject = Model("Billboard", root.transform, 0, 0, 0).gameObject;
		player.blueShieldMaterial = Material("blue shield");
		player.redShieldMaterial = Material("red shield");
		player.blueBillboardMaterial = Material("blue billboard");
		player.redBillboardMaterial = Material("red billboard");
		// Three activators under the player, each holding one emitter and one light child.
		player.blueParticleEmitterScript = Activator("BlueParticles", root.transform);
		player.redParticleEmitterScript = Activator("RedParticles", root.transform);
		player.invincibleParticleEmitterScript = Activator("InvincibleParticles", root.transform);
		// Two sound-effect sources on separate child objects; the three clips are blank, named
		// clips.
		player.sfxAudioSource = Sound(Make("PlayerSound", root.transform, 0, 0), AudioSourceTypes.SoundEffect);
		player.invincibleAudioSource = Sound(Make("InvincibleSound", root.transform, 0, 0), AudioSourceTypes.SoundEffect);
		player.fireballAudioClip = new AudioClip { name = "fireball" };
		player.invincibleAudioClip = new AudioClip { name = "invincible" };
		player.lightningAudioClip = new AudioClip { name = "lightning" };
		return Engine.MakePrefab(root);
	}

	static GameObject NutPrefab()
	{
		GameObject root = Make("Nut", null, 0, 0);
		root.tag = "Nut";
		root.AddComponent<Renderer>();
		Trigger(root, Vector3.zero, 0.8f);
		var nut = root.AddComponent<nutBehavior_Script>();
		// The halo and the lightning sphere are child models. The materials come in nut and halo
		// pairs for the default, blue and red states, plus single invincible and lightning
		// materials.
		nut.haloObject = Model("Halo", root.transform, 0, 0, 0).gameObject;
		nut.haloObject.AddComponent<halo_behavior>();
		nut.lightningSphere = Model("LightningSphere", root.transform, 0, 0, 0).gameObject;
		nut.invincibleParticles = Activator("InvincibleNutParticles", root.transform);
		nut.defaultMaterial = Material("nut");
		nut.defaultHaloMaterial = Material("halo");
		nut.blueShieldMaterial = Material("blue nut");
		nut.blueHaloMaterial = Material("blue halo");
		nut.redShieldMaterial = Material("red nut");
		nut.redHaloMaterial = Material("red halo");
		nut.invincibleMaterial = Material("invincible nut");
		nut.lightningMaterial = Material("lightning nut");
		// The root renderer starts with the same Material object that the script holds as
		// defaultMaterial.
		root.renderer.material = nut.defaultMaterial;
		return Engine.MakePrefab(root);
	}

	static GameObject AnnouncementPrefab()
	{
		// Starts at x −0.5, left of the viewport. The highlight is a child at offset 0, so it sits
		// exactly over the text.
		GUIText text = Text("Announcement", null, -0.5f, 0.5f);
		var announcement = With<announcementTextBehavior>(text);
		announcement.highlightGUITextObject = Text("AnnouncementHighlight", text.transform, 0, 0).gameObject;
		announcement.defaultFontMaterial = Material("announcement font");
		announcement.whiteFontMaterial = Material("white font");
		return Engine.MakePrefab(text.gameObject);
	}

	static GameObject FireworksRingPrefab()
	{
		GameObject root = Make("FireworksRing", null, 0, 0);
		var ring = root.AddComponent<fireworks_ring_behavior>();
		// Two separate spark emitters sit under the ring root.
		ring.sparkParticles = new[] { Emitter("Sparks", root.transform), Emitter("Sparks", root.transform) };
		// The firework is built as its own prefab, with fireworksBubbleBehavior and a sound, and
		// the ring only references it through fireworksParticles.
		GameObject firework = Particles("Firework");
		firework.AddComponent<fireworksBubbleBehavior>().audioSource = Sound(firework, AudioSourceTypes.SoundEffect);
		ring.fireworksParticles = Engine.MakePrefab(firework);
		return Engine.MakePrefab(root);
	}

	static GameObject LightningPrefab()
	{
		GameObject root = Make("FullScreenLightning", null, 0, 0);
		var lightning = root.AddComponent<lightning_FullScreenBehavior>();
		// Both textures cover the whole viewport, stacked at its centre under the root.
		lightning.lightningGUI = Texture("Lightning", root.transform, 0.5f, 0.5f, 1, 1);
		lightning.whiteFlashGUI = Texture("WhiteFlash", root.transform, 0.5f, 0.5f, 1, 1);
		return Engine.MakePrefab(root);
	}

	static GameObject LiteTreeTopPrefab()
	{
		GameObject root = Make("LiteTreeTop", null, 0, 0);
		root.tag = "LiteTreeTop";
		// The trigger has radius 12 around the origin; the leaves model sits 5 above the trunk
		// model.
		Trigger(root, Vector3.zero, 12);
		var top = root.AddComponent<tree_top_for_lite_version_behavior>();
		top.trunkObject = Model("TreeTopTrunk", root.transform, 0, 0, 0).gameObject;
		top.leavesObject = Model("TreeTopLeaves", root.transform, 0, 5, 0).gameObject;
		return Engine.MakePrefab(root);
	}

	static Theme[] Themes()
	{
		// The same four names, in the same order, as the title menu's theme titles.
		string[] names = { "Forest", "Autumn", "Winter", "Night" };
		var themes = new Theme[names.Length];
		for (int i = 0; i < names.Length; i++) {
			// Each theme gets its own mushroom piece, tagged LevelDetailObject, with a trigger
			// radius of 1 and a cap 5 out, and it becomes a one-element prefab array.
			branchController_Script detail = Piece("Mushrooms " + names[i], "LevelDetailObject", 1);
			Model("MushroomCap", detail.transform, 0, 0, 5);
			// Most materials come in pairs: theme 1 gives "Autumn bark 0" and "Autumn bark 1". The
			// tree-top leaves, environment particles and skybox get one material each.
			themes[i] = new Theme {
				name = names[i],
				treeSectionMaterial = Materials(names[i] + " bark", 2),
				liteTreeTopLeafMaterial = Material(names[i] + " tree top leaves"),
				branchBarkMaterial = Materials(names[i] + " branch bark", 2),
				branchLeafBallMaterial = Materials(names[i] + " leaf ball", 2),
				branchLeafParticleMaterial = Materials(names[i] + " leaf particle", 2),
				environmentalParticleMaterial = Material(names[i] + " environment particles"),
				levelDetailObject = new[] { Engine.MakePrefab(detail.gameObject) },
				themeSkybox = Material(names[i] + " skybox")
			};
		}
		return themes;
	}

	static void MainLevel()
	{
		GameObject control = new GameObject("__LevelControl");
		control.tag = "LevelControllerObject";

		// The camera sits at (0, 5, 31), turned 180° about y, so it looks along −z toward the
		// trunk at the origin.
		GameObject cameraObject = Make("Main Camera", null, 0, 5, 31);
		cameraObject.tag = "MainCamera";
		cameraObject.transform.rotation = Quaternion.Euler(0, 180, 0);
		cameraObject.AddComponent<_cameraControl_Script>();
		cameraObject.AddComponent<AudioListener>();
		// Follows the camera below its view, on the trunk's axis, removing what passes under it.
		GameObject removal = Make("BranchRemoval", cameraObject.transform, 0, -40, 31);
		Trigger(removal, Vector3.zero, 15);
		removal.AddComponent<Rigidbody>().isKinematic = true;
		removal.AddComponent<branch_removal_script>();
		// A root object at y −25 with radius 14; unlike the removal object, it does not follow the
		// camera.
		GameObject gameOver = Make("Game_Over_Trigger", null, 0, -25);
		gameOver.tag = "Game_Over_Trigger";
		Trigger(gameOver, Vector3.zero, 14);

		// These two are shared by the pause menu, the end screen, both end buttons and the level
		// controller.
		GUITexture loading = Texture("LoadingScreen", null, 0.5f, 0.5f, 1, 1);
		GUITexture pauseButton = Texture("PauseButton", null, 0.92f, 0.95f, 0.12f, 0.06f);

		// HUD.
		var hud = Make("HUD", null, 0, 0).AddComponent<_onScreenGUI_Behavior>();
		// The HUD does not store the height label; it is kept in a local so the end screen can
		// receive it further down.
		GUIText heightLabel = Text("HeightLabel", null, 0.1f, 0.96f, "Height:");
		hud.guiHeightText = Text("HeightValue", null, 0.3f, 0.96f);
		hud.guiNutsLabel = Text("NutsLabel", null, 0.1f, 0.91f, "Nuts:");
		hud.guiNutsText = Text("NutsValue", null, 0.3f, 0.91f);
		// An FPS readout with no reference kept.
		With<FPSGUITextBehavior>(Text("FPS", null, 0.5f, 0.02f));

		// Power-up button.
		GUITexture powerup = Texture("Powerup_Button", null, 0.89f, 0.07f, 0.18f, 0.1f);
		var powerupScript = With<powerupButton_Behavior>(powerup);
		powerupScript.audioSource = Sound(powerup.gameObject, AudioSourceTypes.SoundEffect);
		powerupScript.redTexture = new Texture2D { name = "red shield" };
		powerupScript.blueTexture = new Texture2D { name = "blue shield" };
		powerupScript.invincibleTexture = new Texture2D { name = "invincible" };
		powerupScript.lightningTexture = new Texture2D { name = "lightning" };
		powerupScript.nullTexture = new Texture2D { name = "none" };
		// The highlight covers exactly the same rectangle as the button.
		powerupScript.highlightGUI = Texture("Powerup_Highlight", null, 0.89f, 0.07f, 0.18f, 0.1f).gameObject;

		// Pause menu: hidden 0.51 above, shown at 0.
		var pause = Make("PauseMenu", null, 0, 0.51f).AddComponent<pauseMenuBehavior>();
		// Every child has a local y of at least 0.5, so while hidden every child sits above 1.01.
		// For example, Resume shows at 0.6 and hides at 1.11.
		Transform p = pause.transform;
		pause.loadingScreen = loading;
		pause.pauseButton = pauseButton;
		pause.resumeGUI = Texture("ResumeButton", p, 0.5f, 0.6f, 0.4f, 0.07f);
		pause.mainMenuGUI = Texture("PauseMainMenuButton", p, 0.5f, 0.5f, 0.4f, 0.07f);
		pause.sfxGUIToggleScript = Switch("PauseSoundFXSwitch", p, 0.7f, 0.75f);
		pause.sfxGUIToggle = pause.sfxGUIToggleScript.guiTexture;
		pause.musicGUIToggleScript = Switch("PauseMusicSwitch", p, 0.7f, 0.85f);
		pause.musicGUIToggle = pause.musicGUIToggleScript.guiTexture;
		Text("PauseSoundFXText", p, 0.35f, 0.75f, "Sound effects");
		Text("PauseMusicText", p, 0.35f, 0.85f, "Music");

		// End screen.
		var end = Make("EndScreen", null, 0, 0).AddComponent<endGUIBehavior>();
		end.backgroundGUI = Texture("EndBackground", null, 0.5f, 0.5f, 0.9f, 0.8f);
		// The background fades in; the game-over texture gets a guiPopOnBehavior with its default
		// settings.
		With<guiPopOnBehavior>(end.backgroundGUI).popUpOrFade = popUpValues.FadeIn;
		end.gameOverText = Texture("GameOver", null, 0.5f, 0.82f, 0.6f, 0.08f);
		With<guiPopOnBehavior>(end.gameOverText);
		end.heightDescText = Text("EndHeightText", null, 0.3f, 0.7f, "Height");
		end.heightValueText = Text("EndHeightValue", null, 0.7f, 0.7f);
		end.nutsDescText = Text("EndNutsText", null, 0.3f, 0.62f, "Nuts");
		end.nutsValueText = Text("EndNutsValue", null, 0.7f, 0.62f);
		end.highScoreDescText = Text("EndHighScoreText", null, 0.3f, 0.54f, "Best");
		end.highScoreValueText = Text("EndHighScoreValue", null, 0.7f, 0.54f);
		end.highScoreBadgeGUI = Texture("HighScoreBadge", null, 0.85f, 0.6f, 0.2f, 0.1f);
		// The badge and its highlight share one rectangle. The badge script receives the
		// highlight's transform and texture, and a stamp sound on the badge's own object.
		end.highScoreBadgeHighlight = Texture("HighScoreBadgeHighlight", null, 0.85f, 0.6f, 0.2f, 0.1f);
		end.highScoreBadgeScript = With<highScoreBadgeBehavior>(end.highScoreBadgeGUI);
		end.highScoreBadgeScript.stampSoundEffect = Sound(end.highScoreBadgeGUI.gameObject, AudioSourceTypes.SoundEffect);
		end.highScoreBadgeScript.highlightTransform = end.highScoreBadgeHighlight.transform;
		end.highScoreBadgeScript.highlightGUITexture = end.highScoreBadgeHighlight;
		end.dividingLine = Texture("DividingLine", null, 0.5f, 0.47f, 0.8f, 0.01f);
		end.unlockedDescText = Text("UnlockedText", null, 0.5f, 0.43f, "Unlocked:");
		end.unlockedValueText = Text("UnlockedValue", null, 0.5f, 0.35f);
		end.playAgainButton = Texture("PlayAgainButton", null, 0.5f, 0.2f, 0.4f, 0.07f);
		end.mainMenuButton = Texture("MainMenuButton", null, 0.5f, 0.11f, 0.4f, 0.07f);
		var playAgain = With<button_general_behavior>(end.playAgainButton);
		playAgain.levelToLoad = "main_level";
		end.mainMenuButtonScript = With<button_general_behavior>(end.mainMenuButton);
		end.mainMenuButtonScript.levelToLoad = "title_menu";
		// Both buttons load level names registered by Register; each shows the loading screen,
		// hides itself when clicked, and pops on after a delay of 0.2.
		foreach (button_general_behavior button in new[] { playAgain, end.mainMenuButtonScript }) {
			button.guiToShow = loading;
			button.hideButtonWhenClicked = true;
			With<guiPopOnBehavior>(button).delay = 0.2f;
		}
		// The end screen receives the HUD's labels and values, the pause button and the power-up
		// button.
		end.pauseButton = pauseButton;
		end.inGameGUINutsText = hud.guiNutsLabel;
		end.inGameGUINutsValue = hud.guiNutsText;
		end.inGameGUIHeightText = heightLabel;
		end.inGameGUIHeightValue = hud.guiHeightText;
		end.powerUpButton = powerup;

		// The level controller, and everything it creates.
		var level = control.AddComponent<_levelControl_Script>();
		level.infoPopup = InfoPopupPrefab();
		// The music source is the only one created with AudioSourceTypes.Music.
		level.musicAudioSource = Sound(Make("Music", null, 0, 0), AudioSourceTypes.Music);
		level.endThemeClip = new AudioClip { name = "end theme" };
		level.musicTracks = new[] { new AudioClip { name = "track 1" }, new AudioClip { name = "track 2" } };
		level.branchItemAudioSource = Sound(Make("BranchItemSound", null, 0, 0), AudioSourceTypes.SoundEffect);
		level.trampolineSoundClip = new AudioClip { name = "trampoline" };
		level.springSoundClip = new AudioClip { name = "spring" };
		level.nutsLossAudioSource = Sound(Make("NutsLossSound", null, 0, 0), AudioSourceTypes.SoundEffect);
		level.dieSoundClip = new AudioClip { name = "die" };
		level.loseNutsSoundClip = new AudioClip { name = "lose nuts" };
		// Each prefab kind is handed over as a one-element array.
		level.mainChar = new[] { PlayerPrefab() };
		level.liteTreeTop = LiteTreeTopPrefab();
		GameObject trunk = Make("TreeSection", null, 0, 0);
		trunk.tag = "Trunk";
		trunk.AddComponent<Renderer>();
		// The trunk's trigger is centred 20 up with radius 20, so it spans y 0 to 40 along the
		// axis.
		Trigger(trunk, new Vector3(0, 20, 0), 20);
		level.treeSection = new[] { Engine.MakePrefab(trunk) };
		level.branch = new[] { Branch() };
		level.platforms = new[] { Engine.MakePrefab(Platform("Platform").gameObject) };
		branchController_Script moving = Platform("MovingPlatform");
		// The moving platform gets movingPlatformBehavior and a sound source on the same object.
		moving.gameObject.AddComponent<movingPlatformBehavior>().audioSource = Sound(moving.gameObject, AudioSourceTypes.SoundEffect);
		level.movingPlatforms = new[] { Engine.MakePrefab(moving.gameObject) };
		branchController_Script breaking = Platform("BreakingPlatform");
		var breakingScript = breaking.gameObject.AddComponent<breakingPlatform_Behavior>();
		breakingScript.audioSource = Sound(breaking.gameObject, AudioSourceTypes.SoundEffect);
		breakingScript.plankRigidbody = new Rigidbody[3];
		// Three planks at x −1, 0 and 1, each 5 out, fill the three-slot array; each plank's
		// Rigidbody is left non-kinematic.
		for (int i = 0; i < 3; i++) breakingScript.plankRigidbody[i] = Model("Plank", breaking.transform, i - 1, 0, 5).gameObject.AddComponent<Rigidbody>();
		level.breakingPlatforms = new[] { Engine.MakePrefab(breaking.gameObject) };

		var obstacles = new Obstacle[3];
		// Snake at index 0 with minimum height 0, flying bird at 1 with 100, nest at 2 with 50;
		// only the nest is marked createBetweenBranches.
		GameObject snake = Enemy("Snake", obstacles, 0, 0);
		var snakeScript = snake.AddComponent<snake_controller_script>();
		snakeScript.snakeAnimationTransform = Model("SnakeBody", snake.transform, 0, 0, 5).transform;
		snakeScript.snakeAnimation = Clips(snakeScript.snakeAnimationTransform.gameObject, "slither");
		// Each enemy script receives the branchController_Script that Piece put on the same root.
		snakeScript.branchScript = snake.GetComponent<branchController_Script>();
		GameObject bird = Enemy("FlyingBird", obstacles, 1, 100);
		var birdScript = bird.AddComponent<flying_bird_controller_script>();
		birdScript.audioSource = Sound(bird, AudioSourceTypes.SoundEffect);
		birdScript.birdAnimationTransform = Model("BirdBody", bird.transform, 0, 0, 5).transform;
		birdScript.birdAnimation = Clips(birdScript.birdAnimationTransform.gameObject, "fly");
		birdScript.branchScript = bird.GetComponent<branchController_Script>();
		GameObject nest = Enemy("BirdInNest", obstacles, 2, 50);
		obstacles[2].createBetweenBranches = true;
		var nestScript = nest.AddComponent<BirdinNestBehavior>();
		nestScript.audioSource = Sound(nest, AudioSourceTypes.SoundEffect);
		nestScript.birdTransform = Model("NestBird", nest.transform, 0, 0, 5).transform;
		nestScript.birdAnimation = Clips(nestScript.birdTransform.gameObject, "idle", "squawk");
		nestScript.branchControlScript = nest.GetComponent<branchController_Script>();
		// Prefabs are made only here, after each enemy has its scripts, body, animation and sound;
		// the Obstacle entries keep the enemy objects themselves.
		foreach (Obstacle o in obstacles) Engine.MakePrefab(o.enemyObject);
		level.obstacle = obstacles;

		level.nut = NutPrefab();
		GameObject nutLoss = Make("NutLoss", null, 0, 0);
		nutLoss.AddComponent<Renderer>().material = Material("lost nut");
		// Unlike the player's body, this one is left non-kinematic.
		nutLoss.AddComponent<Rigidbody>();
		nutLoss.AddComponent<nutLossBehavior_Script>();
		level.nutLoss = Engine.MakePrefab(nutLoss);
		GameObject trampoline = Make("Trampoline", null, 0, 0);
		// The trampoline and the spring share the "Trampoline" tag; each model sits 0.5 up and 5
		// out.
		trampoline.tag = "Trampoline";
		Model("TrampolineModel", trampoline.transform, 0, 0.5f, 5);
		level.trampoline = Engine.MakePrefab(trampoline);
		GameObject spring = Make("Spring", null, 0, 0);
		spring.tag = "Trampoline";
		Model("SpringModel", spring.transform, 0, 0.5f, 5);
		level.springObj = Engine.MakePrefab(spring);
		level.sparkleParticles = Engine.MakePrefab(Particles("Sparkle"));
		level.smokePuffParticles = Engine.MakePrefab(Particles("SmokePuff"));
		level.pauseButtonGUI = pauseButton;
		level.pauseMenuScript = pause;
		level.onScreenGUIScript = hud;
		level.endGUIScript = end;
		level.announcementTextGUI = AnnouncementPrefab();
		level.mainCamera = cameraObject;
		level.environmentalParticleEmitter = Emitter("EnvironmentalParticles", null);
		level.fadeFromWhiteGUI = Fade("FadeFromWhite", false);
		level.fadeUpToWhiteGUI = Fade("FadeUpToWhite", true);
		level.fullScreenLightningGUI = LightningPrefab();
		level.loadingScreen = loading;
		GameObject ring = Make("HighScoreRing", null, 0, 0);
		// The ring model sits 11 out, and the spin behaviour goes on the root.
		Model("HighScoreRingModel", ring.transform, 0, 0, 11);
		ring.AddComponent<spinBehavior>();
		level.highScoreRing = Engine.MakePrefab(ring);
		level.fireworksRing = FireworksRingPrefab();
		level.levelTheme = Themes();

		// These back references can only be set once the level controller exists.
		hud.levelControlScript = level;
		pause.levelControlScript = level;
		end.levelControlScript = level;
	}

	static button_general_behavior Button(string name, float y, string levelToLoad)
	{
		// A 0.5 by 0.08 texture centred horizontally at the given height.
		var button = With<button_general_behavior>(Texture(name, null, 0.5f, y, 0.5f, 0.08f));
		button.levelToLoad = levelToLoad;
		return button;
	}

	/// <summary>Where the lite build's run ends at the tree top.</summary>
	static void LiteEndScreen()
	{
		Text("LiteEndText", null, 0.5f, 0.7f, "You reached the top of the lite tree!\nThe full version's tree goes on.");
		// Continue loads the buy screen registered by Register.
		Button("ContinueButton", 0.3f, "buy_screen");
	}

	/// <summary>Offers the full version at the store's address; nothing is bought here.</summary>
	static void BuyScreen()
	{
		Text("BuyText", null, 0.5f, 0.7f, "Get the full version:\nendless climbing and every unlockable.");
		// Its level name is empty; it is given AndroidURLToLoad instead.
		Button("StoreButton", 0.4f, "").AndroidURLToLoad = "https://store.example/full-version";
		Button("BuyMainMenuButton", 0.25f, "title_menu");
	}
}
