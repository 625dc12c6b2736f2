// The host's part: builds each level's objects in code, as the editor's scenes would, with blank art.
// GUI positions are viewport units (0..1); a GUI object's scale is its size.
using System;
using UnityEngine;

public static partial class Levels
{
	/// <summary>
	/// Read only when TitleMenu runs; it is a static field because registered builders take no
	/// arguments, so Register must be called before any title menu is built for the value to take
	/// effect.
	/// </summary>
	static bool liteVersion;

	/// <summary>Registers every level's builder; lite sets the title menu's liteVersion.</summary>
	public static void Register(bool lite)
	{
		liteVersion = lite;
		// These names are the load targets used elsewhere: Program loads "title_menu", and the end
		// and lite screens' buttons load "main_level", "title_menu" and "buy_screen", so renaming
		// one here means renaming it there too.
		Engine.RegisterLevel("title_menu", TitleMenu);
		Engine.RegisterLevel("main_level", MainLevel);
		Engine.RegisterLevel("lite_end_screen", LiteEndScreen);
		Engine.RegisterLevel("buy_screen", BuyScreen);
	}

	/// <summary>
	/// The Unity null test skips parenting for a null parent. The position is set after parenting,
	/// so it is relative to the parent, or the world position for a root object. z defaults to 0.
	/// </summary>
	static GameObject Make(string name, Transform parent, float x, float y, float z = 0)
	{
		var go = new GameObject(name);
		if (parent) go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// Width and height go into the x and y scale, with z left at 1; the blank texture gets the
	/// object's name.
	/// </summary>
	static GUITexture Texture(string name, Transform parent, float x, float y, float width, float height)
	{
		GameObject go = Make(name, parent, x, y);
		go.transform.localScale = new Vector3(width, height, 1);
		var texture = go.AddComponent<GUITexture>();
		texture.texture = new Texture2D { name = name };
		return texture;
	}

	static GUIText Text(string name, Transform parent, float x, float y, string text = "")
	{
		var label = Make(name, parent, x, y).AddComponent<GUIText>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// Adds T to the GameObject that owns the given component and returns it, so a behaviour can be
	/// stacked on a texture or text that was just made.
	/// </summary>
	static T With<T>(Component on) where T : Component { return on.gameObject.AddComponent<T>(); }

	static Material Material(string name) { return new Material { name = name }; }

	/// <summary>
	/// For example, Materials("skybox", 4) gives materials named "skybox 0" to "skybox 3"; a count
	/// of 0 gives an empty array.
	/// </summary>
	static Material[] Materials(string name, int count)
	{
		var list = new Material[count];
		for (int i = 0; i < count; i++) list[i] = Material(name + " " + i);
		return list;
	}

	static guiSwitchBehavior Switch(string name, Transform parent, float x, float y)
	{
		// Every switch is a 0.2 by 0.06 texture carrying a guiSwitchBehavior, with blank on and
		// off textures.
		var on = With<guiSwitchBehavior>(Texture(name, parent, x, y, 0.2f, 0.06f));
		on.onTexture = new Texture2D { name = "on" };
		on.offTexture = new Texture2D { name = "off" };
		return on;
	}

	static GameObject InfoPopupPrefab()
	{
		// The root is left at scale 1, so each child's viewport position is the root's centre plus
		// its offset: OkayButton shows at (0.5, 0.25) and the text at (0.5, 0.55). Each call
		// builds a new prefab, and TitleMenu and MainLevel each make one.
		GameObject root = Make("InfoPopup", null, 0.5f, 0.5f);
		var popup = root.AddComponent<InfoPopup>();
		popup.popupBackground = Texture("PopupBackground", root.transform, 0, 0, 0.85f, 0.7f);
		popup.popupGUIText = Text("PopupText", root.transform, 0, 0.05f);
		popup.okayButton = Texture("OkayButton", root.transform, 0, -0.25f, 0.3f, 0.07f);
		return Engine.MakePrefab(root);
	}

	/// <summary>
	/// The title menu. Each screen's objects sit under the menu object so that the screen lies in
	/// the viewport when the menu moves to that screen's position: main (0,0), about (1,0), options
	/// (0,1), instructions (-1,0), unlockables (0,-1). Splash, loading and the white background stay put.
	/// </summary>
	static void TitleMenu()
	{
		GameObject menu = new GameObject("TitleMenu");
		// m parents every screen's objects, so moving the menu moves them all together.
		Transform m = menu.transform;
		var white = Texture("WhiteBackground", null, 0.5f, 0.5f, 1, 1);
		white.color = new Color(1, 1, 1, 0.8f);

		// The renderer sits beside the emitter; the emitter is handed to the title behaviour
		// further down.
		GameObject particles = Make("EnvironmentalParticles", null, 0, 0);
		particles.AddComponent<Renderer>();
		var emitter = particles.AddComponent<ParticleEmitter>();
		// Loops and starts playing as soon as the menu is built; the options screen receives this
		// same source.
		var forest = Make("ForestAmbience", null, 0, 0).AddComponent<AudioSource>();
		forest.loop = true;
		forest.Play();

		// Main screen: the outlined game title; theme titles slide under the swipe surface; the buttons below.
		var outlined = With<guiTextBehavior>(Text("GameTitle", m, 0.5f, 0.85f));
		// guiTextValue points at the title's own GUIText. The four outline copies sit 0.003 to the
		// left, right, below and above it, for example at x 0.497 and 0.503 around 0.5. SetText is
		// called only after all five are assigned.
		outlined.guiTextValue = outlined.guiText;
		outlined.guiOutline1 = Text("GameTitleOutline", m, 0.497f, 0.85f);
		outlined.guiOutline2 = Text("GameTitleOutline", m, 0.503f, 0.85f);
		outlined.guiOutline3 = Text("GameTitleOutline", m, 0.5f, 0.847f);
		outlined.guiOutline4 = Text("GameTitleOutline", m, 0.5f, 0.853f);
		outlined.SetText("Climb the Tree");
		GameObject titles = Make("ThemeTitles", m, 0, 0);
		string[] themes = { "Forest", "Autumn", "Winter", "Night" };
		// Theme i sits at x 0.5 − i: Forest 0.5, Autumn −0.5, Winter −1.5, Night −2.5. Swipe
		// position i moves the titles parent to x = i, so at index 2 Winter lands at −1.5 + 2 =
		// 0.5. distanceBetweenTitleObjects is set to this same spacing of 1.
		for (int i = 0; i < themes.Length; i++) Text("ThemeTitle " + themes[i], titles.transform, 0.5f - i, 0.62f, themes[i]);
		var swipe = With<SwipeSurface>(Texture("SwipeSurface", m, 0.5f, 0.62f, 1, 0.16f));
		swipe.guiSurface = swipe.guiTexture;
		swipe.transformToMove = titles.transform;
		swipe.positions = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(3, 0, 0) };
		swipe.GameObjectToNotifyOfSwipe = menu;
		GUITexture play = Texture("PlayButton", m, 0.5f, 0.42f, 0.5f, 0.08f);
		GUITexture unlockables = Texture("UnlockablesButton", m, 0.5f, 0.32f, 0.5f, 0.08f);
		GUITexture options = Texture("OptionsButton", m, 0.5f, 0.22f, 0.5f, 0.08f);
		GUITexture about = Texture("AboutButton", m, 0.5f, 0.12f, 0.5f, 0.08f);

		// About screen.
		Text("AboutText", m, -0.5f, 0.7f, "About\nA squirrel climbs a tree.");
		// Local x −0.5 plus the menu's about position x 1 puts the about text and button at 0.5.
		var aboutScreen = With<aboutScreenBehavior>(Texture("InstructionsButton", m, -0.5f, 0.3f, 0.5f, 0.08f));
		aboutScreen.instructionsButtonGUI = aboutScreen.guiTexture;

		// Options screen.
		var optionsScreen = Make("OptionsScreen", m, 0, -1).AddComponent<OptionsOnScreenGUIBehavior>();
		optionsScreen.forestAudioSource = forest;
		optionsScreen.rightHandedSwitchScript = Switch("RightHandedSwitch", m, 0.8f, -0.2f);
		optionsScreen.soundFXSwitchScript = Switch("SoundFXSwitch", m, 0.8f, -0.35f);
		optionsScreen.musicSwitchScript = Switch("MusicSwitch", m, 0.8f, -0.5f);
		optionsScreen.metricSwitchScript = Switch("MetricSwitch", m, 0.8f, -0.65f);
		optionsScreen.rightHandedSwitchGUITexture = optionsScreen.rightHandedSwitchScript.guiTexture;
		optionsScreen.soundFXSwitchGUITexture = optionsScreen.soundFXSwitchScript.guiTexture;
		optionsScreen.musicSwitchGUITexture = optionsScreen.musicSwitchScript.guiTexture;
		optionsScreen.metricSwitchGUITexture = optionsScreen.metricSwitchScript.guiTexture;
		optionsScreen.rightHandedDescText = Text("RightHandedText", m, 0.35f, -0.2f);
		Text("SoundFXText", m, 0.35f, -0.35f, "Sound effects");
		Text("MusicText", m, 0.35f, -0.5f, "Music");
		optionsScreen.metricDescText = Text("MetricText", m, 0.35f, -0.65f);

		// Instructions screen.
		Text("InstructionsText", m, 1.5f, 0.7f, "Tilt or steer to move around the tree.\nBounce up the branches and collect nuts.");
		// Local x 1.5 plus the menu's instructions position x −1 puts the instructions at 0.5.
		var instructions = With<instructionsScreenBehavior>(Texture("InstructionsPlayButton", m, 1.5f, 0.25f, 0.5f, 0.08f));
		instructions.playButtonGUI = instructions.guiTexture;

		// Unlockables screen: six rows of name, goal and status.
		var unlockablesScreen = Make("UnlockablesScreen", m, 0, 1).AddComponent<UnlockablesOnScreenGUIBehavior>();
		// The six names fill three parallel six-slot arrays, so the name list, the array sizes and
		// the loop bound must agree. y = 1.85 − 0.13·i gives row 0 at 1.85 and row 5 at 1.2; with
		// the menu at y −1 these show at 0.85 and 0.2, each goal 0.05 below its name.
		string[] items = { "Trampoline", "Red Fire Nut", "Blue Fire Nut", "Invincible Nut", "Lightning Nut", "Spring" };
		unlockablesScreen.unlockedText = new GUIText[6];
		unlockablesScreen.unlockedDesc = new GUIText[6];
		unlockablesScreen.unlockedStatus = new GUIText[6];
		for (int i = 0; i < 6; i++) {
			float y = 1.85f - i * 0.13f;
			unlockablesScreen.unlockedText[i] = Text("Unlockable " + items[i], m, 0.3f, y, items[i]);
			unlockablesScreen.unlockedDesc[i] = Text("UnlockableGoal " + items[i], m, 0.3f, y - 0.05f);
			unlockablesScreen.unlockedStatus[i] = Text("UnlockableStatus " + items[i], m, 0.8f, y);
		}
		unlockablesScreen.lightFontTexture = Material("light font");
		unlockablesScreen.darkFontTexture = Material("dark font");

		// Each back button shows at (0.15, 0.06) once the menu stands at that button's screen
		// position; for example, the about one gives −0.85 + 1 = 0.15. backs[1], the options
		// button, also becomes the options screen's backButton.
		var backs = new[] { With<back_button_behavior>(Texture("AboutBackButton", m, -0.85f, 0.06f, 0.25f, 0.07f)),
			With<back_button_behavior>(Texture("OptionsBackButton", m, 0.15f, -0.94f, 0.25f, 0.07f)),
			With<back_button_behavior>(Texture("InstructionsBackButton", m, 1.15f, 0.06f, 0.25f, 0.07f)),
			With<back_button_behavior>(Texture("UnlockablesBackButton", m, 0.15f, 1.06f, 0.25f, 0.07f)) };
		optionsScreen.backButton = backs[1].guiTexture;

		GUITexture splash = Texture("SplashScreen", null, 0.5f, 0.5f, 1, 1);
		GUITexture loading = Texture("LoadingScreen", null, 0.5f, 0.5f, 1, 1);
		GUITexture lite = Texture("LiteBadge", null, 0.85f, 0.93f, 0.25f, 0.06f);

		// The menu comes last, so the swipe surface's Awake has set its index before the menu sets the saved theme.
		var title = menu.AddComponent<TitleMenuOnScreenGUIBehavior>();
		// Builds a new info popup prefab for the title behaviour.
		title.infoPopup = InfoPopupPrefab();
		title.liteGUITexture = lite;
		title.loadingScreen = loading;
		title.splashScreen = splash;
		title.playButtonGUI = play;
		title.unlockablesButtonGUI = unlockables;
		title.optionsButtonGUI = options;
		title.aboutButtonGUI = about;
		title.instructionsScreenPlayButton = instructions.playButtonGUI;
		title.whiteGUIBackground = white;
		// Four skybox and four particle materials, one per theme title, named with indices 0 to 3.
		title.themeSkyboxes = Materials("skybox", 4);
		title.themeTitleObjectControllerTransform = titles.transform;
		title.environmentalParticlesEmitter = emitter;
		title.themeEnvironmentalParticleMaterial = Materials("environment particles", 4);
		title.distanceBetweenTitleObjects = 1;
		title.swipeSurface = swipe;
		title.liteVersion = liteVersion;
		// These back references can only be set once the title behaviour exists, and it is created
		// last.
		aboutScreen.titleScreenControllerScript = title;
		optionsScreen.menuControllerScript = title;
		instructions.titleMenuScript = title;
		foreach (back_button_behavior back in backs) back.menuControllerScript = title;
	}
}
