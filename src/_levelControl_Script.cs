/*
 * Runs one climb up a procedurally built tree. Awake reads saved preferences and unlock progress,
 * then spawns the player, the first branches and two trunk sections. It also instantiates one copy
 * of every prefab, which Update destroys 0.3 real seconds later when it moves from Loading to
 * Normal. In Normal mode each Update sets the camera on a circle around the trunk at the player's
 * angle and tracks the highest point reached. It calls GenerateBranches to keep branches,
 * platforms, nuts, items and enemies spawned one section above the camera, and checks unlocks, the
 * high score and the announcement queue. Other scripts call the public methods to add or lose
 * nuts, pause, play sounds and switch to the orbiting end screen.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;
[System.Serializable]
public class _levelControl_Script : MonoBehaviour{
	public GameObject infoPopup;
	public AudioSource musicAudioSource;
	public AudioClip endThemeClip;
	public AudioClip[] musicTracks;
	
	public AudioSource branchItemAudioSource;
	public AudioClip trampolineSoundClip;
	public AudioClip springSoundClip;
	
	public AudioSource nutsLossAudioSource;
	public AudioClip dieSoundClip;
	public AudioClip loseNutsSoundClip;
	
	public GameObject[] mainChar;
	public GameObject liteTreeTop;
	/// <summary>
	/// Height of the lite-version tree top. Branch generation stops half a section below it, and
	/// the high-score ring is only shown for lower scores.
	/// </summary>
	private float liteTopHeight = 600;
	public GameObject[] treeSection;
	/// <summary>
	/// Vertical size of each trunk piece. It is also how far above the camera GenerateBranches
	/// keeps the branch chain filled.
	/// </summary>
	public float treeSectionHeight = 40;
	/// <summary>
	/// Branches sit this far from the trunk axis. The player and nuts sit at this radius plus
	/// playerDistanceFromTree (6 + 5 = 11 by default).
	/// </summary>
	public float treeSectionRadius = 6;
	public GameObject[] branch;
	public GameObject[] platforms;
	public GameObject[] movingPlatforms;
	public GameObject[] breakingPlatforms;
	/// <summary>
	/// Entries whose minimumHeight is 0 are available from the start; the rest unlock once
	/// playerMaxHeight passes their height.
	/// </summary>
	public Obstacle[] obstacle;
	public GameObject nut;
	public GameObject nutLoss;
	public GameObject trampoline;
	public GameObject springObj;
	public GameObject sparkleParticles;
	public GameObject smokePuffParticles;
	public GUITexture pauseButtonGUI;
	public pauseMenuBehavior pauseMenuScript;
	public _onScreenGUI_Behavior onScreenGUIScript;
	public endGUIBehavior endGUIScript;
	public GameObject announcementTextGUI;
	public GameObject mainCamera;
	public ParticleEmitter environmentalParticleEmitter;
	public GameObject fadeFromWhiteGUI;
	public GameObject fadeUpToWhiteGUI;
	public GameObject fullScreenLightningGUI;
	public GUITexture loadingScreen;
	public GameObject highScoreRing;
	private spinBehavior highScoreSpinScript;
	private GameObject highScoreRingCreated;
	public GameObject fireworksRing;
	private GameObject fireworksRingCreated;
	private fireworks_ring_behavior fireworksRingScript;
	private float highScoreValue;
	private bool shouldAnnounceHighScore;
	private bool useMetric = true;
	private Transform mainCameraTransform;
	private _cameraControl_Script cameraScript;
	private Vector3 cameraWantedPosition;
	/// <summary>
	/// Only z is read. The camera orbit radius is cameraOffset.z + treeSectionRadius, 25 + 6 = 31
	/// by default.
	/// </summary>
	private Vector3 cameraOffset = new Vector3(0,6,25);
	/// <summary>
	/// In normal play the camera sits this far below playerMaxHeight. During shield-type special
	/// modes the blend starts from cameraSpecialModeHeightOffset, so the camera begins 4 above the
	/// max height.
	/// </summary>
	private float cameraHeightOffset = 4; 
	private float cameraSpecialModeHeightOffset = -4;
	private float cameraSpecialModeEndHeightOffset;
	private float cameraMaxLagHeight = 12;
	private Vector3 cameraRotation = new Vector3(0,180,0);
	private float endScreenCameraRotation;
	private float endScreenCameraRotateSpeed = 6;
	/// <summary>
	/// The camera height that triggers the next trunk piece. It and nextTreeHeightToCreate both
	/// advance by treeSectionHeight, so a new piece appears while the camera is still 20 below the
	/// top of the existing trunk.
	/// </summary>
	private float nextCameraHeight;
	private float nextTreeHeightToCreate;
	public Theme[] levelTheme;
	private int currentTheme;	
	private int numNuts;
	/// <summary>
	/// Moves from Loading to Normal, then between Normal and Paused, and finally to EndScreen.
	/// </summary>
	private possibleGameModes gameMode;
	private GameObject playerCharacter;
	private Transform playerTransform;
	private Rigidbody playerRigidbody;
	private _playerControl_Script playerControllerScript;
	/// <summary>
	/// Rounded highest y the player has reached. It only ever increases, and it drives the height
	/// display, camera height, unlocks and the high score.
	/// </summary>
	private int playerMaxHeight;
	/// <summary>
	/// Starts at -100 so the one-second camera blend after a special mode never runs at the start.
	/// </summary>
	private float specialModeEndTime;
	private Vector3 playerStartPosition = new Vector3(0,3,7.7f);
	private float playerDistanceFromTree = 5;
	private float cameraPositionMultiplier = 1;
	private float playerLastHeight;
	/// <summary>
	/// Loop index shared by Awake, UnlockNextItem, GenerateBranches, DoLightningSpecial and
	/// LoseNuts. GenerateBranches also reuses it as the nut counter.
	/// </summary>
	private int i;
	private Vector3 tempVector;
	private Touch touch;
	/// <summary>
	/// Topmost element of the branch chain. GenerateBranches reads its height and stored angle,
	/// then replaces it with each new branch or platform.
	/// </summary>
	private GameObject lastCreatedBranch;
	private Vector3 firstBranchPosition = new Vector3(0,0,6);
	private float gameStartTime;
	private bool gameIsPausable;
	private bool justLostFocus;
	private bool justGotPaused;
	private AudioListener mainCameraAudio;
	private bool isMusicEnabled;
	private bool isSoundEffectsEnabled;
	private float musicOffLevel = 0.0f;
	private float soundEffectsOffLevel = 0.0f;
	private float musicOnLevel = 1.0f;
	private float soundEffectsOnLevel = 1.0f;
	/// <summary>
	/// Indexed by the item_ constants 0 to 5. Awake reads index 5, so the saved
	/// numberOfUnlockableItems must be at least 6.
	/// </summary>
	private bool[] unlockedItems;
	
	private int item_Trampoline;
	private float unlockHeight_Trampoline;
	private int item_RedShieldNut = 1;
	private float unlockHeight_RedShieldNut;
	private int item_BlueShieldNut = 2;
	private float unlockHeight_BlueShieldNut;
	private int item_InvincibleNut = 3;
	private float unlockHeight_InvincibleNut;
	private int item_LightningNut = 4;
	private float unlockNumberEnemiesKilled_LightningNut;
	private int item_Spring = 5;
	private float unlockNumberNuts_Spring;
	
	/// <summary>
	/// Lowest height at which something still locked unlocks. 0 means "not yet set" while Awake or
	/// UnlockNextItem recompute it.
	/// </summary>
	private int numberOfUnlockableItems;
	private int numberOfEnemiesKilled;
	private float nextHeightToUnlockSomething;
	
	/// <summary>
	/// UnityScript lists. availableNuts and availableBranchItems hold mode or item names, and
	/// availableEnemies holds indexes into obstacle.
	/// </summary>
	private Array availableNuts;
	private Array availableEnemies;
	private bool[] unlockedEnemies;
	private Array availableBranchItems;
	
	private string endScreenUnlockedItemsText;
	
	/// <summary>
	/// First-in, first-out queue of texts. CheckAnnounceQueue shows them one at a time.
	/// </summary>
	private Array announcementTexts;
	
	private bool liteVersion;
	
	private Array tempObject;
	
	private string textToAnnounce;
	private bool unlockedSomething;
	
	private GameObject announcementTextObj;
	private announcementTextBehavior announcementTextScript;
	
	private GameObject treeCreated;
	private GameObject branchJustCreated;
	private branchController_Script branchJustCreatedControlScript;
	
	/// <summary>
	/// The chance that a new platform run is moving or breaking rises linearly from 0.03 at height
	/// 0 to 0.4 at heightEndPointForPercentages.
	/// </summary>
	private float lowChanceOfDangerPlatform = 0.03f;
	private float highChanceOfDangerPlatform = 0.4f;
	private float chanceOfMovingPlatform = 0.5f;
	/// <summary>
	/// Once a platform run starts, these flags make CreatePlatform repeat the same kind until
	/// GenerateBranches places a branch and clears them.
	/// </summary>
	private bool justCreatedMovingPlatform;
	private bool justCreatedBreakingPlatform;
	private bool justCreatedRegularPlatform;
	
	private float yRotation;
	private Vector3 creationPosition;
	private Vector3 creationScale;
	private GameObject objectCreated;
	
	/// <summary>
	/// Each chain element is placed between avoidance and variability degrees to either side of the
	/// previous one. At height 0 that is 30 to 45 degrees; at 1500 and above it is 45 to 70.
	/// </summary>
	private float lowAngleVariability = 45;
	private float highAngleVariability = 70;
	private float currentAngleVariability;
	
	private float lowAngleAvoidance = 30;
	private float highAngleAvoidance = 45;
	private float currentAngleAvoidance;
	
	/// <summary>
	/// The vertical gap to the next chain element starts between these, minus 1 at the top. See
	/// GenerateBranches for how the lower bound rises.
	/// </summary>
	private float minimumHeight = 2.5f;
	private float maximumHeight = 7;
		
	private float lastCreatedAngle;
	private float lastCreatedHeight;
	private branchController_Script branchScript;
	
	private float randValue;
	private int j;
	
	private int numOtherStuffToCreate = 1;
	private float minYRot;
	private float maxYRot;
	private float yRotDiff;
	private float newYRot;
	
	/// <summary>
	/// These low/high pairs are blended by height over 0..1500. Mathf.Lerp clamps its factor, so
	/// above 1500 the high values hold.
	/// </summary>
	private float lowBranchPercent = 0.2f;
	private float highBranchPercent = 0.8f;
	private float lowDetailObjPercent = 0.1f;
	private float highDetailObjPercent = 0.7f;
	private float lowObstaclePercent = 0.1f;
	private float highObstaclePercent = 0.3f;
	private float heightEndPointForPercentages = 1500;
	
	/// <summary>
	/// Nuts, branch items and filler objects only appear above height 20. Filler also needs a
	/// vertical gap of more than 5 between chain elements.
	/// </summary>
	private float minimumHeightForSpecialObject = 20;
	private float minimumHeightDifferenceForSpecialObject = 5;
	
	/// <summary>
	/// A first platform appears with a chance of 0.03 to 0.1 by height. After a platform, the next
	/// element is also a platform with chance 0.8.
	/// </summary>
	private float lowChanceOfCreatingPlatform = 0.03f;
	private float highChanceOfCreatingPlatform = 0.1f;
	private float chanceOfCreatingPlatformAfterPlatform = 0.8f;
	private bool justCreatedPlatform;
	
	/// <summary>
	/// A nut column appears when a random value exceeds 0.4, so 60% of the time. The same value
	/// also sets the column length; see GenerateBranches.
	/// </summary>
	private float chanceOfCreatingNut = 0.4f;
	private float chanceOfMoreNuts = 0.2f;
	private float minNutHeight = 2.5f;
	private float maxNutHeight = 6;
	private GameObject itemCreated;
	private int itemCreatedIndex;
	private float chanceOfCreatingBranchItem = 0.09f;
	
	/// <summary>
	/// Per nut, the chance of a special nut. A special nut also ends its column.
	/// </summary>
	private float chanceOfCreatingSpecialNut = 0.04f;
	private float randNutValue;
	private nutBehavior_Script createdNutScript;
	
	private int enemyIndexToCreate;
	
	private GameObject createdNutLoss;
	private Vector3 randVector;
	private int nutsToLose;
	
	/// <summary>
	/// Losing focus pauses. Regaining focus calls PauseGame again, which only acts when the mode is
	/// still Normal, so an already paused game stays paused with its menu.
	/// </summary>
	void OnApplicationFocus(bool hasFocus) {
		if (!hasFocus){
			PauseGame();
			justLostFocus = true;
		}else if(justLostFocus){
			PauseGame();
			justLostFocus = false;
		}
	}
	
	/// <summary>
	/// Same pattern as OnApplicationFocus for the platform pause and resume events.
	/// </summary>
	void OnApplicationPause(bool paused) {
		if (paused){
			PauseGame();
			justGotPaused = true;
		}else if(justGotPaused){
			PauseGame();
			justGotPaused = false;
		}
	}
	
	void Awake(){
		// Stays visible until Update leaves the Loading mode.
		loadingScreen.enabled = true;
		announcementTexts = new Array();
		// The saved theme index selects levelTheme for every material, skybox and detail object,
		// so it must be within levelTheme's bounds.
		currentTheme = PlayerPrefs.GetInt("theme");
		if(PlayerPrefs.GetInt("lite_version") == 1){
			liteVersion = true;
			// The lite tree top is placed once at liteTopHeight, with a random trunk material from
			// the theme.
			GameObject liteTopCreated = (GameObject) Instantiate(liteTreeTop,new Vector3(0,liteTopHeight,0),Quaternion.identity);
			tree_top_for_lite_version_behavior topScript = (tree_top_for_lite_version_behavior) liteTopCreated.GetComponent(typeof(tree_top_for_lite_version_behavior));
			topScript.SetMaterials(levelTheme[currentTheme].treeSectionMaterial[Random.Range(0,levelTheme[currentTheme].treeSectionMaterial.Length)],levelTheme[currentTheme].liteTreeTopLeafMaterial);
		}else{
			liteVersion = false;
		}	
			// Thresholds are saved as ints elsewhere and held here as floats for comparison with
			// playerMaxHeight.
			unlockHeight_Trampoline = PlayerPrefs.GetInt("unlockHeight_Trampoline");
			unlockHeight_RedShieldNut = PlayerPrefs.GetInt("unlockHeight_RedShieldNut");
			unlockHeight_BlueShieldNut = PlayerPrefs.GetInt("unlockHeight_BlueShieldNut");
			unlockHeight_InvincibleNut = PlayerPrefs.GetInt("unlockHeight_InvincibleNut");
			unlockNumberEnemiesKilled_LightningNut = PlayerPrefs.GetInt("unlockNumberEnemiesKilled_LightningNut");
			unlockNumberNuts_Spring = PlayerPrefs.GetInt("unlockNumberNuts_Spring");
			
			numberOfUnlockableItems = PlayerPrefs.GetInt("numberOfUnlockableItems"); 
			
			numberOfEnemiesKilled = 0;
			
			nextHeightToUnlockSomething = 0;
			
			unlockedItems = new bool[numberOfUnlockableItems]; 
			for(i=0; i<numberOfUnlockableItems; i++){
				if(PlayerPrefs.GetInt("unlockable"+i) > 0){
					unlockedItems[i] = true; 
				}else{
					unlockedItems[i] = false; 
				}
			}
			
			availableNuts = new Array();
			availableEnemies = new Array();
			unlockedEnemies = new bool[obstacle.Length];
			availableBranchItems = new Array();
			
			// Enemies with height 0 are unlocked now. Each other enemy lowers
			// nextHeightToUnlockSomething to the smallest nonzero height, e.g. heights 0, 150 and
			// 80 give 80.
			for(i=0; i<obstacle.Length; i++){
				if(obstacle[i].minimumHeight == 0){
					availableEnemies.Push(i);
					unlockedEnemies[i] = true;
				}else{
					unlockedEnemies[i] = false;
					
					if(nextHeightToUnlockSomething == 0){
						nextHeightToUnlockSomething = obstacle[i].minimumHeight;
					}
					if(obstacle[i].minimumHeight < nextHeightToUnlockSomething){
						nextHeightToUnlockSomething = obstacle[i].minimumHeight;
					}
				}
			}
			
			// A locked height-based item lowers the threshold only below the enemy-derived value.
			// If that value is still 0, these comparisons fail and the first Normal frame calls
			// UnlockNextItem, which recomputes it.
			if(unlockedItems[item_Trampoline]){
				availableBranchItems.Push("Trampoline");
			}else if( unlockHeight_Trampoline < nextHeightToUnlockSomething){
				nextHeightToUnlockSomething = unlockHeight_Trampoline;
			}
			
			// Spring and Lightning are gated by nut and kill counts, not by height, so they take
			// no part in the threshold.
			if(unlockedItems[item_Spring]){
				availableBranchItems.Push("Spring");
			}
			
			if(unlockedItems[item_RedShieldNut]){
				availableNuts.Push("REDSHIELD");
			}else if( unlockHeight_RedShieldNut < nextHeightToUnlockSomething){
				nextHeightToUnlockSomething = unlockHeight_RedShieldNut;
			}
			
			if(unlockedItems[item_BlueShieldNut]){
				availableNuts.Push("BLUESHIELD");
			}else if( unlockHeight_BlueShieldNut < nextHeightToUnlockSomething){
				nextHeightToUnlockSomething = unlockHeight_BlueShieldNut;
			}
			
			if(unlockedItems[item_InvincibleNut]){
				availableNuts.Push("INVINCIBLE");
			}else if( unlockHeight_InvincibleNut < nextHeightToUnlockSomething){
				nextHeightToUnlockSomething = unlockHeight_InvincibleNut;
			}
			
			if(unlockedItems[item_LightningNut]){
				availableNuts.Push("LIGHTNING");
			}
			
			endScreenUnlockedItemsText = "";
			
			highScoreValue = PlayerPrefs.GetFloat("high_score");
			// Scores of 40 or less get no ring. In the lite version a score at or above the tree
			// top gets none either, since the climb cannot go higher.
			if((!liteVersion && highScoreValue > 40)||(liteVersion && highScoreValue > 40 && highScoreValue < liteTopHeight)){
				shouldAnnounceHighScore = true;
				highScoreRingCreated = (GameObject) Instantiate(highScoreRing,new Vector3(0,highScoreValue,0),Quaternion.identity);
				highScoreSpinScript = (spinBehavior) highScoreRingCreated.GetComponent(typeof(spinBehavior));
			}else{
				shouldAnnounceHighScore = false;
			}
			
			mainCameraTransform = mainCamera.transform;
			cameraScript = (_cameraControl_Script)mainCamera.GetComponent("_cameraControl_Script");
			
			mainCameraAudio = (AudioListener) mainCamera.GetComponent("AudioListener");
			if(PlayerPrefs.GetInt("metric") == 0){
				useMetric = false;
			}else{
				useMetric = true;
			}
			// Puts the player at radius 6 + 5 = 11, replacing the 7.7 in the initializer.
			playerStartPosition.z = treeSectionRadius + playerDistanceFromTree;
			playerCharacter = (GameObject) Instantiate(mainChar[PlayerPrefs.GetInt("character")],playerStartPosition,Quaternion.identity);
			playerControllerScript = (_playerControl_Script)playerCharacter.GetComponent("_playerControl_Script");
			playerTransform = playerCharacter.transform;
			playerRigidbody = playerCharacter.rigidbody;
			playerControllerScript.SetThemeClass(levelTheme[currentTheme]);
			// The height display and camera start from 9, so the camera opens at 9 - 4 = 5 and the
			// count only rises once the player climbs past 9.
			playerMaxHeight = 9;
			
			// Seeds the chain with a branch at angle 0. Two more flank it at -30 and +30 degrees,
			// 2.5 to 6 higher, and a top one sits 7 higher at angle 0 and becomes
			// lastCreatedBranch for GenerateBranches to continue from.
			objectCreated = CreateBranch(firstBranchPosition,Quaternion.identity,new Vector3(1,1,1));
			branchJustCreatedControlScript = (branchController_Script) objectCreated.GetComponent(typeof(branchController_Script));
			branchJustCreatedControlScript.SetYRotation(0);
			
			yRotation = -1 * lowAngleAvoidance;
			// For -30 degrees: x = 6 * sin(-30°) = -3 and z = 6 * cos(-30°) ≈ 5.2, a point on the
			// trunk surface.
			creationPosition.x = treeSectionRadius * Mathf.Sin(yRotation*Mathf.Deg2Rad);
			creationPosition.y = firstBranchPosition.y + Random.Range(minimumHeight,maximumHeight-1);
			creationPosition.z = treeSectionRadius * Mathf.Cos(yRotation*Mathf.Deg2Rad);
			creationScale = new Vector3(Random.Range(0.75f,1.1f),Random.Range(0.75f,1.25f),Random.Range(0.75f,1.1f));
			objectCreated = CreateBranch(creationPosition,Quaternion.Euler(0,yRotation,0),creationScale);
			branchJustCreatedControlScript = (branchController_Script) objectCreated.GetComponent(typeof(branchController_Script));
			branchJustCreatedControlScript.SetYRotation(yRotation);
			
			yRotation = lowAngleAvoidance;
			creationPosition.x = treeSectionRadius * Mathf.Sin(yRotation*Mathf.Deg2Rad);
			creationPosition.y = firstBranchPosition.y + Random.Range(minimumHeight,maximumHeight-1);
			creationPosition.z = treeSectionRadius * Mathf.Cos(yRotation*Mathf.Deg2Rad);
			creationScale = new Vector3(Random.Range(0.75f,1.1f),Random.Range(0.75f,1.25f),Random.Range(0.75f,1.1f));
			objectCreated = CreateBranch(creationPosition,Quaternion.Euler(0,yRotation,0),creationScale);
			branchJustCreatedControlScript = (branchController_Script) objectCreated.GetComponent(typeof(branchController_Script));
			branchJustCreatedControlScript.SetYRotation(yRotation);
			
			creationScale = new Vector3(Random.Range(0.75f,1.1f),Random.Range(0.75f,1.25f),Random.Range(0.75f,1.1f));
			lastCreatedBranch = CreateBranch(firstBranchPosition + new Vector3(0,maximumHeight,0),Quaternion.identity,creationScale);
			branchJustCreatedControlScript = (branchController_Script) lastCreatedBranch.GetComponent(typeof(branchController_Script));
			branchJustCreatedControlScript.SetYRotation(0);
			
			// Pieces at -40 and 0 cover the trunk from below ground up to 40.
			CreateTree(levelTheme[currentTheme],-treeSectionHeight);
			CreateTree(levelTheme[currentTheme],0);
			onScreenGUIScript.SetHeight(0);
			onScreenGUIScript.SetNuts(0);
			playerLastHeight = 0;			
			numNuts = 0;
			// Fills the chain until its top reaches 0 + treeSectionHeight = 40.
			CreateMoreBranches(0);
			nextCameraHeight = treeSectionHeight - 20;
			nextTreeHeightToCreate = treeSectionHeight;
			RenderSettings.skybox = levelTheme[currentTheme].themeSkybox;
			environmentalParticleEmitter.renderer.material = levelTheme[currentTheme].environmentalParticleMaterial;
			// Both calls also write their setting back to PlayerPrefs and broadcast SetVolume.
			if (PlayerPrefs.GetInt("sound_effects_on") == 1){
				EnableSoundEffects(true);
			}else{	
				EnableSoundEffects(false);
			}
			if (PlayerPrefs.GetInt("music_on") == 1){
				EnableMusic(true);
			}else{	
				EnableMusic(false);
			}
			gameStartTime = Time.realtimeSinceStartup;
			gameIsPausable = false;
		
			tempVector = playerStartPosition;
			tempVector.y = 0;
			cameraPositionMultiplier = (cameraOffset.z + treeSectionRadius)/tempVector.magnitude;
			// Camera starts on the radius-31 circle at the player's angle, at height 9 - 4 = 5.
			cameraWantedPosition.x = (cameraOffset.z + treeSectionRadius) * Mathf.Sin(playerControllerScript.GetPlayerAngle() * Mathf.Deg2Rad);
			cameraWantedPosition.z = (cameraOffset.z + treeSectionRadius) * Mathf.Cos(playerControllerScript.GetPlayerAngle() * Mathf.Deg2Rad);
			cameraWantedPosition.y = playerMaxHeight - cameraHeightOffset;
			mainCameraTransform.position = cameraWantedPosition;
			specialModeEndTime = -100;
			// Muted during loading; Update sets the volume back to 1 when loading ends.
			AudioListener.volume = 0;
			// One instance of every prefab is kept here at the origin so that Update can destroy
			// them all when loading ends.
			tempObject = new Array();
			tempObject.Push((GameObject) Instantiate(announcementTextGUI,Vector3.zero,Quaternion.identity));
			tempObject.Push((GameObject) Instantiate(trampoline,Vector3.zero,Quaternion.identity));
			tempObject.Push((GameObject) Instantiate(springObj,Vector3.zero,Quaternion.identity));
			tempObject.Push((GameObject) Instantiate(nut,Vector3.zero,Quaternion.identity));
			tempObject.Push((GameObject) Instantiate(nutLoss,Vector3.zero,Quaternion.identity));
			for(i=0;i<treeSection.Length;i++){
				tempObject.Push((GameObject) Instantiate(treeSection[i],Vector3.zero,Quaternion.identity));
			}
			for(i=0;i<branch.Length;i++){
				tempObject.Push((GameObject) Instantiate(branch[i],Vector3.zero,Quaternion.identity));
			}
			for(i=0;i<platforms.Length;i++){
				tempObject.Push((GameObject) Instantiate(platforms[i],Vector3.zero,Quaternion.identity));
			}
			
			for(i=0;i<movingPlatforms.Length;i++){
				tempObject.Push((GameObject) Instantiate(movingPlatforms[i],Vector3.zero,Quaternion.identity));
			}
			for(i=0;i<breakingPlatforms.Length;i++){
				tempObject.Push((GameObject) Instantiate(breakingPlatforms[i],Vector3.zero,Quaternion.identity));
			}
			for(i=0;i<levelTheme[currentTheme].levelDetailObject.Length;i++){
				tempObject.Push((GameObject) Instantiate(levelTheme[currentTheme].levelDetailObject[i],Vector3.zero,Quaternion.identity));
			}
			for(i=0;i<obstacle.Length;i++){
				tempObject.Push((GameObject) Instantiate(obstacle[i].enemyObject,Vector3.zero,Quaternion.identity));
			}
			
			musicAudioSource.clip = musicTracks[Random.Range(0,musicTracks.Length)];
    		musicAudioSource.loop = true;
			musicAudioSource.Play();
			gameMode = possibleGameModes.Loading;
	}
	
	void Update () {
		if(gameMode == possibleGameModes.Loading){
			// Real time is used for the 0.3 second loading wait. The step then removes the
			// temporary instances, enables pausing, unmutes, hides the loading screen and fades
			// in.
			if(Time.realtimeSinceStartup > gameStartTime + 0.3f){
				for(i=0;i<tempObject.length;i++){
					Destroy((Object)tempObject[i]);
				}
				tempObject = new Array();
				gameIsPausable = true;
				gameMode = possibleGameModes.Normal;
				AudioListener.volume = 1;
				loadingScreen.enabled = false;
				Instantiate(fadeFromWhiteGUI,Vector3.zero,Quaternion.identity);
			}
		}
		
		if (gameMode == possibleGameModes.Normal){
			// The camera sits on the radius-31 circle at the player's angle, e.g. angle 90 gives x
			// = 31 and z ≈ 0.
			cameraWantedPosition.x = (cameraOffset.z + treeSectionRadius) * Mathf.Sin(playerControllerScript.GetPlayerAngle() * Mathf.Deg2Rad);
			cameraWantedPosition.z = (cameraOffset.z + treeSectionRadius) * Mathf.Cos(playerControllerScript.GetPlayerAngle() * Mathf.Deg2Rad);
			
			if (playerTransform.position.y > playerMaxHeight){
				playerMaxHeight = Mathf.RoundToInt(playerTransform.position.y);
				onScreenGUIScript.SetHeight(playerMaxHeight);
			}
						
			// In no special mode or INVINCIBLE, the camera is 4 below the max height. For one
			// second after EndSpecialMode, the offset blends back from the special-mode end offset
			// at rate 4, reaching 4 after 0.25 seconds.
			if(playerControllerScript.GetSpecialMode() == "" || playerControllerScript.GetSpecialMode() == "INVINCIBLE"){
				if(Time.time > specialModeEndTime + 1){
					cameraWantedPosition.y = playerMaxHeight - cameraHeightOffset;
				}else{
					cameraWantedPosition.y = playerMaxHeight - Mathf.Lerp(cameraSpecialModeEndHeightOffset,cameraHeightOffset,(Time.time-specialModeEndTime)*4);
				}
			}else{
				// In the other modes, the offset blends from -4, which puts the camera above the
				// max height, toward the end offset over the mode's length. A jitter of up to 0.1
				// per axis is added.
				cameraWantedPosition.y = playerMaxHeight - Mathf.Lerp(cameraSpecialModeHeightOffset,cameraSpecialModeEndHeightOffset,(Time.time-playerControllerScript.GetSpecialModeStartTime())/(playerControllerScript.GetSpecialModeLength()));
				cameraWantedPosition += new Vector3(Random.Range(-0.1f,0.1f),Random.Range(-0.1f,0.1f),Random.Range(-0.1f,0.1f));
			}
			
			// The instant position keeps the camera's current height, while the wanted position
			// carries the target height. Rotation is the player angle + 180, which faces the
			// camera toward the trunk.
			cameraScript.SetNewPosition(cameraWantedPosition.x,mainCameraTransform.position.y,cameraWantedPosition.z);
			cameraScript.SetNewWantedPosition(cameraWantedPosition);
			cameraScript.SetRotation(new Vector3(0,playerControllerScript.GetPlayerAngle()+180,0));
			// In the lite version, generation stops once the camera reaches 600 - 20 = 580.
			if(!liteVersion || liteVersion && mainCameraTransform.position.y < liteTopHeight - 0.5f*treeSectionHeight){
				CreateMoreBranches(mainCameraTransform.position.y);
				if(mainCameraTransform.position.y > nextCameraHeight){
					CreateTree(levelTheme[currentTheme],nextTreeHeightToCreate);
					nextTreeHeightToCreate += treeSectionHeight;
					nextCameraHeight += treeSectionHeight;
				}
			}		
						
			// Height unlocks fire when the max height passes the threshold. In the full version,
			// Lightning can also unlock by enemy kills.
			if(playerMaxHeight > nextHeightToUnlockSomething  || (!liteVersion && !unlockedItems[item_LightningNut] && numberOfEnemiesKilled >= unlockNumberEnemiesKilled_LightningNut)){
				UnlockNextItem();
			}

			// Fires once per run. The fireworks ring is parented to the spinning high-score ring
			// and starts at that ring's current angle.
			if(playerMaxHeight > highScoreValue && shouldAnnounceHighScore){
				shouldAnnounceHighScore = false;
				Announce("New High Score!!!");
				fireworksRingCreated = (GameObject) Instantiate(fireworksRing,new Vector3(0,highScoreValue,0),Quaternion.Euler(0,highScoreSpinScript.GetAngle(),0));
				fireworksRingCreated.transform.parent = highScoreRingCreated.transform;
				fireworksRingScript = (fireworks_ring_behavior) fireworksRingCreated.GetComponent(typeof(fireworks_ring_behavior));
				fireworksRingScript.SetTargetTransform(mainCameraTransform);
			}
			
			CheckAnnounceQueue();
		}else if (gameMode == possibleGameModes.EndScreen){
			
			// The end-screen camera orbits the trunk at 6 degrees per second, starting from the
			// player's last angle.
			endScreenCameraRotation += endScreenCameraRotateSpeed*Time.deltaTime;
			cameraWantedPosition.x = (cameraOffset.z + treeSectionRadius) * Mathf.Sin(endScreenCameraRotation * Mathf.Deg2Rad);
			cameraWantedPosition.z = (cameraOffset.z + treeSectionRadius) * Mathf.Cos(endScreenCameraRotation * Mathf.Deg2Rad);
			cameraScript.SetNewPosition(cameraWantedPosition);
			cameraScript.SetRotation(new Vector3(0,endScreenCameraRotation+180,0));
						
		}else if (gameMode == possibleGameModes.Paused){
		
		}
	}
	
	/// <summary>
	/// Setting Time.timeScale to 0 freezes time-based play and hides the pause button.
	/// InfoPopupClosed undoes both.
	/// </summary>
	public void CreateInfoPopup(string textToSay){
		GameObject popupCreated = (GameObject) Instantiate(infoPopup,Vector3.zero,Quaternion.identity);
		InfoPopup popupScript = (InfoPopup) popupCreated.GetComponent(typeof(InfoPopup));
		popupScript.SetText(textToSay);
		popupScript.SetObjectToNotify(gameObject);
		Time.timeScale = 0;
		
		pauseButtonGUI.enabled = false;
	}
	
	public void InfoPopupClosed(){
		Time.timeScale = 1;
		pauseButtonGUI.enabled = true;
	}
	
	/// <summary>
	/// Rebuilds nextHeightToUnlockSomething from 0. An enemy locked and below the max height is
	/// unlocked; every other enemy, including ones unlocked earlier, feeds the minimum.
	/// </summary>
	public void UnlockNextItem(){
		textToAnnounce = "You've Unlocked\n";
		unlockedSomething = false;
		nextHeightToUnlockSomething = 0;	
		for(i=0; i<obstacle.Length; i++){
			if(!unlockedEnemies[i] && obstacle[i].minimumHeight < playerMaxHeight){
				availableEnemies.Push(i);
				unlockedEnemies[i] = true;
			}else{		
				if(nextHeightToUnlockSomething == 0){
					nextHeightToUnlockSomething = obstacle[i].minimumHeight;
				}
				if(obstacle[i].minimumHeight < nextHeightToUnlockSomething){
					nextHeightToUnlockSomething = obstacle[i].minimumHeight;
				}
			}
		}
		
		
		// Spring, Red Fire, Invincible and Lightning unlock only in the full version. Trampoline
		// and Blue Fire unlock in both.
		if(!liteVersion){

			// Each unlock adds the item to its spawn list, marks it and saves "unlockable" plus
			// its index as 1. It also appends a name to the announcement and to the end-screen
			// list.
			if(!unlockedItems[item_Spring] && numNuts >= unlockNumberNuts_Spring){
				availableBranchItems.Push("Spring");
				unlockedItems[item_Spring] = true;
				PlayerPrefs.SetInt("unlockable"+item_Spring,1);
				textToAnnounce += "The Spring!";
				endScreenUnlockedItemsText += "The Spring\n";
				unlockedSomething = true;
			}
	
			if(!unlockedItems[item_RedShieldNut] && unlockHeight_RedShieldNut < playerMaxHeight){
				availableNuts.Push("REDSHIELD");
				unlockedItems[item_RedShieldNut] = true;
				PlayerPrefs.SetInt("unlockable"+item_RedShieldNut,1);
				textToAnnounce += "Red Fire Nut!";
				endScreenUnlockedItemsText += "Red Fire Nut\n";
				unlockedSomething = true;
			}else if( unlockHeight_RedShieldNut < nextHeightToUnlockSomething){
				nextHeightToUnlockSomething = unlockHeight_RedShieldNut;
			}
			
			if(!unlockedItems[item_InvincibleNut] && unlockHeight_InvincibleNut < playerMaxHeight){
				availableNuts.Push("INVINCIBLE");
				unlockedItems[item_InvincibleNut] = true;
				PlayerPrefs.SetInt("unlockable"+item_InvincibleNut,1);
				textToAnnounce += "Invincible Nut!";
				endScreenUnlockedItemsText += "Invincible Nut\n";
				unlockedSomething = true;
			}else if( unlockHeight_InvincibleNut < nextHeightToUnlockSomething){
				nextHeightToUnlockSomething = unlockHeight_InvincibleNut;
			}
			
			if(!unlockedItems[item_LightningNut] && numberOfEnemiesKilled >= unlockNumberEnemiesKilled_LightningNut){
				availableNuts.Push("LIGHTNING");
				unlockedItems[item_LightningNut] = true;
				PlayerPrefs.SetInt("unlockable"+item_LightningNut,1);
				textToAnnounce += "Lightning Nut!";
				endScreenUnlockedItemsText += "Lightning Nut\n";
				unlockedSomething = true;
			}
			
		}
				
		if(!unlockedItems[item_Trampoline] && unlockHeight_Trampoline < playerMaxHeight){
			availableBranchItems.Push("Trampoline");
			unlockedItems[item_Trampoline] = true;
			PlayerPrefs.SetInt("unlockable"+item_Trampoline,1);
			textToAnnounce += "The Trampoline!";
			endScreenUnlockedItemsText += "The Trampoline\n";
			unlockedSomething = true;
		}else if( unlockHeight_Trampoline < nextHeightToUnlockSomething){
			nextHeightToUnlockSomething = unlockHeight_Trampoline;
		}
		
		if(!unlockedItems[item_BlueShieldNut] && unlockHeight_BlueShieldNut < playerMaxHeight){
			availableNuts.Push("BLUESHIELD");
			unlockedItems[item_BlueShieldNut] = true;
			PlayerPrefs.SetInt("unlockable"+item_BlueShieldNut,1);
			textToAnnounce += "Blue Fire Nut!";
			endScreenUnlockedItemsText += "Blue Fire Nut\n";
			unlockedSomething = true;
		}else if( unlockHeight_BlueShieldNut < nextHeightToUnlockSomething){
			nextHeightToUnlockSomething = unlockHeight_BlueShieldNut;
		}
		
		// One announcement lists everything unlocked this call, with the names run together after
		// "You've Unlocked". Fireworks are placed at the camera's height.
		if(unlockedSomething){
			Announce(textToAnnounce);
			fireworksRingCreated = (GameObject) Instantiate(fireworksRing,new Vector3(0,mainCameraTransform.position.y,0),Quaternion.identity);
			fireworksRingScript = (fireworks_ring_behavior) fireworksRingCreated.GetComponent(typeof(fireworks_ring_behavior));
			fireworksRingScript.SetParticleModes(false,true);
			fireworksRingScript.SetTargetTransform(mainCameraTransform);
		}
	}

	public void Announce(string theText){
		announcementTexts.Push(theText);
	}
	
	/// <summary>
	/// The next text is shown only once the previous announcement object no longer exists.
	/// </summary>
	public void CheckAnnounceQueue(){
		if(announcementTexts.length > 0 && !announcementTextObj){
			announcementTextObj = (GameObject) Instantiate(announcementTextGUI,Vector3.zero,Quaternion.identity);
			announcementTextScript = (announcementTextBehavior) announcementTextObj.GetComponent(typeof(announcementTextBehavior));
			announcementTextScript.SetText((string)announcementTexts.Shift());
		}
	}
	
	/// <summary>
	/// Only acts after loading and in Normal mode. The pause menu is shown and all audio is paused.
	/// </summary>
	public void PauseGame(){
		if(gameIsPausable && gameMode == possibleGameModes.Normal){
			
			gameMode = possibleGameModes.Paused;
			pauseMenuScript.ShowMenu();
			AudioListener.pause = true;
		}
	}
	
	/// <summary>
	/// Same guard and state change as PauseGame, but no menu is shown.
	/// </summary>
	public void SetGameModePaused(){
		if(gameIsPausable && gameMode == possibleGameModes.Normal){			
			gameMode = possibleGameModes.Paused;
			AudioListener.pause = true;
		}
	}
	
	/// <summary>
	/// Returns to Normal from any mode, including EndScreen.
	/// </summary>
	public void UnPauseGame(){
		gameMode = possibleGameModes.Normal;
		AudioListener.pause = false;
	}

	/// <summary>
	/// Writes the "sound" key, which is separate from the sound_effects_on and music_on keys used
	/// by the Enable methods.
	/// </summary>
	public void SetSound(bool soundOn){
		if(soundOn){
			PlayerPrefs.SetInt("sound",1);
		}else{
			PlayerPrefs.SetInt("sound",0);
		}
	}
	
	/// <summary>
	/// Starts the one-second camera blend back to the normal offset in Update.
	/// </summary>
	public void EndSpecialMode(){
		specialModeEndTime = Time.time;
	}

	public void CreateInitialBranches(){
		
	}
	
	/// <summary>
	/// Uses the current theme's trunk materials rather than themeClass. The piece's base sits at
	/// heightToCreate.
	/// </summary>
	public void CreateTree(Theme themeClass, float heightToCreate){
		treeCreated = (GameObject) Instantiate(treeSection[Random.Range(0,treeSection.Length)],new Vector3(0,heightToCreate,0),Quaternion.identity);
		treeCreated.renderer.material = levelTheme[currentTheme].treeSectionMaterial[Random.Range(0,levelTheme[currentTheme].treeSectionMaterial.Length)];
	}
	
	public void CreateMoreBranches(float currentHeight){
		GenerateBranches(levelTheme[currentTheme],currentHeight);	
	}
	
	/// <summary>
	/// Picks a random branch prefab and random leaf, bark and leaf-particle materials from the
	/// current theme. The prefab must carry branchController_Script.
	/// </summary>
	public GameObject CreateBranch(Vector3 pos, Quaternion rot,  Vector3 scale){
		branchJustCreated = (GameObject) Instantiate(branch[Random.Range(0,branch.Length)],pos,rot);
		branchJustCreated.transform.localScale = scale;
		branchJustCreatedControlScript = (branchController_Script) branchJustCreated.GetComponent(typeof(branchController_Script));
		branchJustCreatedControlScript.SetLeavesBallMaterial(levelTheme[currentTheme].branchLeafBallMaterial[Random.Range(0, levelTheme[currentTheme].branchLeafBallMaterial.Length)]);
		branchJustCreatedControlScript.SetBranchMaterial(levelTheme[currentTheme].branchBarkMaterial[Random.Range(0,levelTheme[currentTheme].branchBarkMaterial.Length)]);
		branchJustCreatedControlScript.SetLeavesParticleMaterial(levelTheme[currentTheme].branchLeafParticleMaterial[Random.Range(0, levelTheme[currentTheme].branchLeafParticleMaterial.Length)]);
		return branchJustCreated;
	}
	
	/// <summary>
	/// While a platform run continues, it repeats the kind chosen first. A new run is dangerous
	/// with a height-blended chance, e.g. at y = 750 it is lerp(0.03, 0.4, 0.5) = 0.215, split
	/// evenly between moving and breaking.
	/// </summary>
	public GameObject CreatePlatform(Vector3 pos, Quaternion rot,  Vector3 scale){
		if(justCreatedMovingPlatform){
			branchJustCreated = (GameObject) Instantiate(movingPlatforms[Random.Range(0,movingPlatforms.Length)],pos,rot);
		}else if(justCreatedBreakingPlatform){
			branchJustCreated = (GameObject) Instantiate(breakingPlatforms[Random.Range(0,breakingPlatforms.Length)],pos,rot);
		}else if(justCreatedRegularPlatform){
			branchJustCreated = (GameObject) Instantiate(platforms[Random.Range(0,platforms.Length)],pos,rot);
		}else{
			if(Random.value < Mathf.Lerp(lowChanceOfDangerPlatform,highChanceOfDangerPlatform,pos.y/heightEndPointForPercentages)){
				if(Random.value < chanceOfMovingPlatform){
					branchJustCreated = (GameObject) Instantiate(movingPlatforms[Random.Range(0,movingPlatforms.Length)],pos,rot);
					justCreatedMovingPlatform = true;
				}else{
					branchJustCreated = (GameObject) Instantiate(breakingPlatforms[Random.Range(0,breakingPlatforms.Length)],pos,rot);
					justCreatedBreakingPlatform = true;
				}
			}else{
				branchJustCreated = (GameObject) Instantiate(platforms[Random.Range(0,platforms.Length)],pos,rot);
				justCreatedRegularPlatform = true;
			}
		}
		
		branchJustCreated.transform.localScale = scale;
		branchJustCreatedControlScript = (branchController_Script) branchJustCreated.GetComponent(typeof(branchController_Script));
		// Only theme indexes above 0 get platform leaf materials.
		if(currentTheme > 0)
			branchJustCreatedControlScript.SetPlatformLeavesMaterial(levelTheme[currentTheme].branchLeafParticleMaterial[Random.Range(0, levelTheme[currentTheme].branchLeafParticleMaterial.Length)]);
		return branchJustCreated;
	}
	
	/// <summary>
	/// Extends the chain until its top reaches heightToCreate + 40. Each pass adds one branch or
	/// platform, then may add nuts, a branch item and one filler enemy, branch or detail object
	/// between it and the previous element.
	/// </summary>
	public void GenerateBranches(Theme themeClass, float heightToCreate){
		while(lastCreatedBranch.transform.position.y < heightToCreate + treeSectionHeight){
			
			branchScript = (branchController_Script) lastCreatedBranch.GetComponent(typeof(branchController_Script));
			lastCreatedAngle = branchScript.GetYRotation();
			lastCreatedHeight = lastCreatedBranch.transform.position.y;		
			
			currentAngleVariability = Mathf.Lerp(lowAngleVariability, highAngleVariability, lastCreatedHeight/heightEndPointForPercentages);			
			currentAngleAvoidance = Mathf.Lerp(lowAngleAvoidance, highAngleAvoidance, lastCreatedHeight/heightEndPointForPercentages);
			
			// With a shield mode active, the step always moves toward the player's current angle
			// by raw comparison. Otherwise the side is a coin flip.
			if(playerControllerScript.GetSpecialMode() == "BLUESHIELD" || playerControllerScript.GetSpecialMode() == "REDSHIELD"){
				if(lastCreatedAngle > playerControllerScript.GetPlayerAngle()){
					yRotation = Random.Range(lastCreatedAngle - currentAngleVariability,lastCreatedAngle - currentAngleAvoidance);
				}else{
					yRotation = Random.Range(lastCreatedAngle + currentAngleAvoidance,lastCreatedAngle + currentAngleVariability);
				}
			}else{
				if(Random.value > 0.5f){
					yRotation = Random.Range(lastCreatedAngle - currentAngleVariability,lastCreatedAngle - currentAngleAvoidance);
				}else{
					yRotation = Random.Range(lastCreatedAngle + currentAngleAvoidance,lastCreatedAngle + currentAngleVariability);
				}
			}
			
			// A single correction is enough because the new angle is at most 70 degrees from a
			// stored angle that was already wrapped.
			if(yRotation > 360){
				yRotation -= 360;
			}
			if(yRotation < 0){
				yRotation += 360;
			}
			
			creationPosition.x = treeSectionRadius * Mathf.Sin(yRotation*Mathf.Deg2Rad);
			// The lower bound of the rise blends from +2.5 to +6 with height, and the upper bound
			// stays +7. At height 750 the new element lands 4.25 to 7 above the last.
			creationPosition.y = Random.Range(Mathf.Lerp(lastCreatedHeight + minimumHeight,lastCreatedHeight + maximumHeight-1, lastCreatedHeight/heightEndPointForPercentages),lastCreatedHeight + maximumHeight);	
			creationPosition.z = treeSectionRadius * Mathf.Cos(yRotation*Mathf.Deg2Rad);
						
			// The first condition starts a platform run with a height-blended chance; the second
			// continues a run with chance 0.8.
			if(!justCreatedPlatform && Random.value < Mathf.Lerp(lowChanceOfCreatingPlatform,highChanceOfCreatingPlatform,creationPosition.y/heightEndPointForPercentages) || (justCreatedPlatform && Random.value < chanceOfCreatingPlatformAfterPlatform)){
				creationScale = new Vector3(1,1,1);
				objectCreated = CreatePlatform(creationPosition,Quaternion.Euler(0,yRotation,0),creationScale);
				justCreatedPlatform = true;
			}else{
				// Placing a branch ends any platform run, so all four flags are cleared.
				creationScale = new Vector3(Random.Range(0.75f,1.1f),Random.Range(0.75f,1.25f),Random.Range(0.75f,1.1f));
				objectCreated = CreateBranch(creationPosition,Quaternion.Euler(0,yRotation,0),creationScale);
				justCreatedPlatform = false;
				justCreatedMovingPlatform = false;
				justCreatedBreakingPlatform = false;
				justCreatedRegularPlatform = false;
			}
			
			// Every chain element stores its wrapped angle. The next pass reads it back through
			// GetYRotation.
			branchScript = (branchController_Script) objectCreated.GetComponent(typeof(branchController_Script));
			branchScript.SetYRotation(yRotation);
			
			lastCreatedBranch = objectCreated;
			
			// Nuts go at the player's radius of 11 and at the element's angle, 2.5 to 6 above it.
			// Moving and breaking platforms get none.
			if(creationPosition.y > minimumHeightForSpecialObject){
				if(!justCreatedMovingPlatform && !justCreatedBreakingPlatform){
					randValue = Random.value;
					
					if(randValue > chanceOfCreatingNut){
											
						creationPosition.x = (treeSectionRadius + playerDistanceFromTree) * Mathf.Sin(yRotation*Mathf.Deg2Rad);
						creationPosition.y = creationPosition.y + Random.Range(minNutHeight,maxNutHeight);
						creationPosition.z = (treeSectionRadius + playerDistanceFromTree) * Mathf.Cos(yRotation*Mathf.Deg2Rad);
						
						i = 0;
						// Column length comes from the nut roll: with randValue 0.5 the sums are
						// 0.5, 0.7 and 0.9, so 3 nuts spaced 2 apart; 0.95 gives 1 nut.
						while(randValue + i*chanceOfMoreNuts < 1){
							itemCreated = (GameObject) Instantiate(nut,creationPosition + new Vector3(0,i*2,0),Quaternion.identity);
							createdNutScript = (nutBehavior_Script) itemCreated.GetComponent(typeof(nutBehavior_Script));
							randNutValue = Random.value;
							// Special nuts never spawn while a shield mode is active. Setting i to
							// 100 ends the column after the special nut.
							if(randNutValue < chanceOfCreatingSpecialNut && availableNuts.length > 0 && playerControllerScript.GetSpecialMode() != "BLUESHIELD" && playerControllerScript.GetSpecialMode() != "REDSHIELD"){
								createdNutScript.SetSpecialMode((string)availableNuts[Random.Range(0,availableNuts.length)]);
								i=100;
							}else{
								createdNutScript.SetSpecialMode("");
							}
							i++;
						}
						
					}
					// Branch items only go on branches, with chance 0.09. The item takes the
					// branch's position, rotation and scale, is parented to it, and the branch is
					// told its name through SetItem.
					if(!justCreatedPlatform){
						randValue = Random.value;
						if(randValue <= chanceOfCreatingBranchItem && availableBranchItems.length > 0){
							itemCreatedIndex = Random.Range(0,availableBranchItems.length);
							if((string)availableBranchItems[itemCreatedIndex] == "Trampoline"){
								itemCreated = (GameObject) Instantiate(trampoline,lastCreatedBranch.transform.position,lastCreatedBranch.transform.rotation);
							}if((string)availableBranchItems[itemCreatedIndex] == "Spring"){
								itemCreated = (GameObject) Instantiate(springObj,lastCreatedBranch.transform.position,lastCreatedBranch.transform.rotation);
							}
							branchScript.SetItem((string)availableBranchItems[itemCreatedIndex]);
							itemCreated.transform.localScale = lastCreatedBranch.transform.localScale;
							itemCreated.transform.parent = lastCreatedBranch.transform;
						}
					}
				}
			}
			
			// Unwraps so the two angles differ by at most 180 degrees. For example, last 350 and
			// new 10 become 350 and 370, and their midpoint 360 is correct.
			if(Mathf.Abs(lastCreatedAngle - yRotation) > 180){
				if(lastCreatedAngle < yRotation){
					lastCreatedAngle += 360;
				}else{
					yRotation += 360;
				}
			}
			
			if(creationPosition.y > minimumHeightForSpecialObject){
				// Filler needs a gap of more than 5 below the new element, and never goes below a
				// moving platform. It sits at the mid height of the two elements.
				if(lastCreatedBranch.transform.position.y - lastCreatedHeight > minimumHeightDifferenceForSpecialObject && !justCreatedMovingPlatform){
					randValue = Random.value;
					if(randValue < Mathf.Lerp(lowObstaclePercent,highObstaclePercent,lastCreatedHeight/heightEndPointForPercentages) && availableEnemies.length > 0 ){

						enemyIndexToCreate = Random.Range(0,availableEnemies.length);
						randValue = Random.value;
						// Obstacles flagged createBetweenBranches always take the centered case.
						if(obstacle[(int)availableEnemies[enemyIndexToCreate]].createBetweenBranches){
							randValue = 0; //create centered
						}

						// 10% of the time the enemy is centered at the midpoint angle. Otherwise
						// 45% go beyond the larger angle and 45% below the smaller one, offset by
						// avoidance to variability degrees.
						if(randValue < 0.1f){ //1 in 10
							minYRot = (lastCreatedAngle+yRotation)*0.5f;
							maxYRot = (lastCreatedAngle+yRotation)*0.5f;
						}else if(randValue < 0.55f){
							if(yRotation < lastCreatedAngle){
								maxYRot = lastCreatedAngle + currentAngleVariability;
								minYRot = lastCreatedAngle + currentAngleAvoidance;
							}else{
								maxYRot = yRotation + currentAngleVariability;
								minYRot = yRotation + currentAngleAvoidance;
							}
						}else{
							if(yRotation < lastCreatedAngle){
								maxYRot = yRotation - currentAngleAvoidance;
								minYRot = yRotation - currentAngleVariability;
							}else{
								maxYRot = lastCreatedAngle - currentAngleAvoidance;
								minYRot = lastCreatedAngle - currentAngleVariability;
							}
						}

						newYRot = Random.Range(minYRot,maxYRot);
						if(newYRot > 360){
							newYRot -= 360;
						}
						if(newYRot < 0){
							newYRot += 360;
						}
						
						creationPosition.x = treeSectionRadius * Mathf.Sin(newYRot*Mathf.Deg2Rad);
						creationPosition.y = (lastCreatedHeight + lastCreatedBranch.transform.position.y)*0.5f;
						creationPosition.z = treeSectionRadius * Mathf.Cos(newYRot*Mathf.Deg2Rad);
						
						objectCreated = (GameObject) Instantiate(obstacle[(int)availableEnemies[enemyIndexToCreate]].enemyObject,creationPosition,Quaternion.Euler(0,newYRot,0));
						branchScript = (branchController_Script) objectCreated.GetComponent(typeof(branchController_Script));
						// Enemy prefabs may lack branchController_Script; only those that have it
						// get an angle and theme materials.
						if(branchScript){
							branchScript.SetYRotation(newYRot);
							branchScript.SetLeavesBallMaterial(levelTheme[currentTheme].branchLeafBallMaterial[Random.Range(0, levelTheme[currentTheme].branchLeafBallMaterial.Length)]);
							branchScript.SetBranchMaterial(levelTheme[currentTheme].branchBarkMaterial[Random.Range(0,levelTheme[currentTheme].branchBarkMaterial.Length)]);
							branchScript.SetLeavesParticleMaterial(levelTheme[currentTheme].branchLeafParticleMaterial[Random.Range(0, levelTheme[currentTheme].branchLeafParticleMaterial.Length)]);
						}
					}else{
						
						// Chooses an angle in the arc on the far side from the two elements,
						// keeping avoidance degrees from each. With last 20, new 70 and avoidance
						// 30 the range is -260..-10, which wraps to 100..350.
						if(yRotation > lastCreatedAngle ){
							minYRot = yRotation - 360 + currentAngleAvoidance;
							maxYRot = lastCreatedAngle - currentAngleAvoidance;
						}else{
							minYRot = lastCreatedAngle - 360 + currentAngleAvoidance;
							maxYRot = yRotation - currentAngleAvoidance;
						}
					
						newYRot = Random.Range(minYRot,maxYRot);
						if(newYRot > 360){
							newYRot -= 360;
						}
						if(newYRot < 0){
							newYRot += 360;
						}
					
						creationPosition.x = treeSectionRadius * Mathf.Sin(newYRot*Mathf.Deg2Rad);
						creationPosition.y = (lastCreatedHeight + lastCreatedBranch.transform.position.y)*0.5f;
						creationPosition.z = treeSectionRadius * Mathf.Cos(newYRot*Mathf.Deg2Rad);
						randValue = Random.value;
						
						// At height 0, a roll above 0.2 gives a branch (80%), 0.1 to 0.2 a detail
						// object (10%), and below that nothing. At 1500 the split is 20%, 10% and
						// 70%.
						if(randValue > Mathf.Lerp(lowBranchPercent,highBranchPercent,lastCreatedHeight/heightEndPointForPercentages)){
							creationScale = new Vector3(Random.Range(0.75f,1.1f),Random.Range(0.75f,1.25f),Random.Range(0.75f,1.25f));					
							objectCreated = CreateBranch(creationPosition,Quaternion.Euler(0,newYRot,0),creationScale);
							branchScript = (branchController_Script) objectCreated.GetComponent(typeof(branchController_Script));
							branchScript.SetYRotation(newYRot);
						}else if(randValue > Mathf.Lerp(lowDetailObjPercent,highDetailObjPercent,lastCreatedHeight/heightEndPointForPercentages) && levelTheme[currentTheme].levelDetailObject.Length > 0){
						
							// Detail objects must carry branchController_Script, since
							// SetYRotation is called without a check.
							objectCreated = (GameObject) Instantiate(levelTheme[currentTheme].levelDetailObject[Random.Range(0,levelTheme[currentTheme].levelDetailObject.Length)],creationPosition,Quaternion.Euler(0,newYRot,0));
							branchScript = (branchController_Script) objectCreated.GetComponent(typeof(branchController_Script));
							branchScript.SetYRotation(newYRot);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Read-only access to the layout constants for other scripts.
	/// </summary>
	public float GetTreeSectionHeight(){
		return treeSectionHeight;
	}
	
	public float GetTreeSectionRadius(){
		return treeSectionRadius;
	}
	
	public Vector3 GetFirstBranchPosition(){
		return firstBranchPosition;
	}
	
	public float GetPlayerDistanceFromTree(){
		return playerDistanceFromTree;
	}
	
	/// <summary>
	/// Fire-and-forget particle instances; nothing here keeps a reference.
	/// </summary>
	public void CreateSparkleParticles(Vector3 pos){
		GameObject.Instantiate(sparkleParticles,pos,Quaternion.identity);
	}
	
	public void CreateSmokePuff(Vector3 pos){
		GameObject.Instantiate(smokePuffParticles,pos,Quaternion.identity);
	}
	
	/// <summary>
	/// In the full version, reaching the Spring nut threshold unlocks it immediately instead of
	/// waiting for a height check.
	/// </summary>
	public void AddNuts(int numNewNuts){
		numNuts += numNewNuts;
		onScreenGUIScript.SetNuts(numNuts);
		if(!liteVersion && !unlockedItems[item_Spring] && numNuts >= unlockNumberNuts_Spring){
			UnlockNextItem();
		}
	}
	
	public void ResetNuts(){
		numNuts = 0;
		onScreenGUIScript.SetNuts(numNuts);
	}
	
	public int GetNumNuts(){
		return numNuts;
	}
	
	public int GetPlayerMaxHeight(){
		return playerMaxHeight;
	}
	
	public bool IsMetric(){
		return useMetric;
	}
	
	/// <summary>
	/// Pauses rather than stops, so PlayMusic resumes from the same point. PlayMusic does nothing
	/// if the music is already playing.
	/// </summary>
	public void KillMusic(){
		musicAudioSource.Pause();
	}
	
	public void PlayMusic(){
		if(!musicAudioSource.isPlaying){
			musicAudioSource.Play();
		}
	}
	
	/// <summary>
	/// Switches to the non-looping end theme and hides pause. It compares against the saved high
	/// score without saving it, sets the orbit start to the player's angle, and hands the unlocked
	/// list to the end GUI.
	/// </summary>
	public void DoEndScreen(){
		Instantiate(fadeFromWhiteGUI,Vector3.zero,Quaternion.identity);
		musicAudioSource.clip = endThemeClip;
		musicAudioSource.time = 0;
		musicAudioSource.loop = false;
		musicAudioSource.Play();
		pauseButtonGUI.enabled = false;
		
		if(playerMaxHeight > PlayerPrefs.GetFloat("high_score")){
			fireworksRingCreated = (GameObject) Instantiate(fireworksRing,new Vector3(0,mainCameraTransform.position.y,0),Quaternion.identity);
			fireworksRingScript = (fireworks_ring_behavior) fireworksRingCreated.GetComponent(typeof(fireworks_ring_behavior));
			fireworksRingScript.SetParticleModes(false,true);
			fireworksRingScript.SetTargetTransform(mainCameraTransform);
		}
		
		endScreenCameraRotation = playerControllerScript.GetPlayerAngle();
		gameMode = possibleGameModes.EndScreen;
		endGUIScript.SetUnlockedItemsText(endScreenUnlockedItemsText);
		endGUIScript.Activate();
	}
	
	/// <summary>
	/// Must be started as a coroutine. It saves playerMaxHeight as high_score, then waits one
	/// second for the fade before loading the lite end scene.
	/// </summary>
	public IEnumerator DoLiteEndScreen(){
		Instantiate(fadeUpToWhiteGUI,Vector3.zero,Quaternion.identity);
		PlayerPrefs.SetFloat("high_score",playerMaxHeight);

		yield return new WaitForSeconds(1);
		
		Application.LoadLevel("lite_end_screen");
	}
	
	/// <summary>
	/// One shared source is moved to the sound's position and restarted, so a new item sound cuts
	/// off the previous one. Unknown names play nothing.
	/// </summary>
	public void PlayBranchItemSound(string itemName, Vector3 soundPosition){
		if(itemName == "Trampoline"){
			branchItemAudioSource.transform.position = soundPosition;
			branchItemAudioSource.time = 0;
			branchItemAudioSource.clip = trampolineSoundClip;
			branchItemAudioSource.Play();
		}else if (itemName == "Spring"){
			branchItemAudioSource.transform.position = soundPosition;
			branchItemAudioSource.time = 0;
			branchItemAudioSource.clip = springSoundClip;
			branchItemAudioSource.Play();
		}
	}
	
	/// <summary>
	/// Every object tagged Enemy gets a smoke puff, adds 1 to the kill count and is destroyed.
	/// </summary>
	public void DoLightningSpecial(){
		Instantiate(fullScreenLightningGUI,Vector3.zero,Quaternion.identity);
		GameObject[] theEnemies = GameObject.FindGameObjectsWithTag("Enemy");
		for(i=0; i<theEnemies.Length; i++){
			CreateSmokePuff(theEnemies[i].transform.position);
			numberOfEnemiesKilled++;
			Destroy(theEnemies[i]);
		}
	}
	
	public void AddToKilledEnemies(int number){
		numberOfEnemiesKilled += number;
	}
	
	public bool GetIsSoundEffectsEnabled(){
		return isSoundEffectsEnabled;
	}
	
	public bool GetIsMusicEnabled(){
		return isMusicEnabled;
	}
	
	/// <summary>
	/// Volumes are either the off level 0 or the on level 1.
	/// </summary>
	public float GetSoundEffectVolume(){
		if(!isSoundEffectsEnabled){
			return soundEffectsOffLevel;
		}else{
			return soundEffectsOnLevel;
		}
	}
	
	public float GetMusicVolume(){
		if(!isMusicEnabled){
			return musicOffLevel;
		}else{
			return musicOnLevel;
		}
	}
	
	/// <summary>
	/// Saves the setting, then sends SetVolume to every GameObject in the scene. Objects without
	/// that method are skipped because of DontRequireReceiver.
	/// </summary>
	public void EnableSoundEffects(bool sfxEnabled){
		isSoundEffectsEnabled = sfxEnabled;
		if(isSoundEffectsEnabled){
			PlayerPrefs.SetInt("sound_effects_on",1);
		}else{
			PlayerPrefs.SetInt("sound_effects_on",0);
		}
		GameObject[] gos = FindObjectsOfType(typeof(GameObject)) as GameObject[];
    	foreach(GameObject go in gos){
      		go.SendMessage("SetVolume", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void EnableMusic(bool musicEnabled){
		isMusicEnabled = musicEnabled;
		if(isMusicEnabled){
			PlayerPrefs.SetInt("music_on",1);
		}else{
			PlayerPrefs.SetInt("music_on",0);
		}
		GameObject[] gos = FindObjectsOfType(typeof(GameObject)) as GameObject[];
    	foreach(GameObject go in gos){
      		go.SendMessage("SetVolume", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// At most 15 nuts fly out and the counter always resets to 0, e.g. 40 nuts scatter 15. The int
	/// overload of Random.Range excludes its maximum, so rotations are 0..359 and velocity changes
	/// -10..9 per axis.
	/// </summary>
	public void LoseNuts(Vector3 pos){
	
		nutsLossAudioSource.clip = loseNutsSoundClip;
		nutsLossAudioSource.time = 0;
		nutsLossAudioSource.Play();
		
		nutsToLose = numNuts;
		if(nutsToLose > 15){
			nutsToLose = 15;
		}
		ResetNuts();
		for(i=0; i<nutsToLose; i++){
			randVector = new Vector3(Random.Range(0,360),Random.Range(0,360),Random.Range(0,360));
			createdNutLoss = (GameObject) Instantiate(nutLoss, pos, Quaternion.Euler(randVector));
			randVector = new Vector3(Random.Range(-10,10),Random.Range(-10,10),Random.Range(-10,10));
			createdNutLoss.rigidbody.AddForce(randVector,ForceMode.VelocityChange);
		}
	}
	
	/// <summary>
	/// Shares the nut-loss source, so it replaces any loss sound still playing.
	/// </summary>
	public void PlayerDies(){
		nutsLossAudioSource.clip = dieSoundClip;
		nutsLossAudioSource.time = 0;
		nutsLossAudioSource.Play();
	}
	
	
	
}
