using UnityEngine;

/// <summary>
/// The player orbits the tree at a fixed radius. Its position is set directly each frame, and
/// physics only reports trigger contacts.
/// </summary>
public class _playerControl_Script : MonoBehaviour {
		
	public GameObject fadeFromWhiteGUI_Half_Sec;
	
	public bool needToPopupPowerupInfo;
	
	private float jumpStrength = 30;
	private bool isJumping;
	private float playerGravity = 45;
	private float playerMoveSpeed = 100;
	private float controlDirection;
	
	private int controlDirectionCharge=1;

	private float mobileMoveMax = 2.75f;
	private float mobileMoveMultiplier = 3.5f;
		
	private float playerYVelocity;
	private float playerAngle;
	private float playerDistanceFromTree;
	private bool isColliding;
	
	private Transform playerTransform;
	private Rigidbody playerRigidbody;
	private Vector3 playerMoveDirection = Vector3.zero;
	
	public Renderer playerRenderer;

	private Vector3 lastHitPosition = Vector3.zero;
	
	private RaycastHit hit;
	
	public LayerMask groundLayerMask;
	
	private Theme currentTheme;
	
	private _levelControl_Script levelControlScript;
	
	private Transform mainCameraTransform;
	
	private float treeSectionRadius;
	
	private powerupButton_Behavior powerUpButtonControlScript;
	
	private specialStates specialMode;
	private float specialModeStartTime=0;
	private float shieldTimeLength = 2;
	private float shieldFlySpeed = 35;
	private float invincibleTimeLength = 20;
	private float actualSpecialModeTimeLength;
	
	/// <summary>
	/// Nut count divided by this scales power-up length. It is clamped to 12..108 nuts, a factor of
	/// 1/3 to 3, so a shield lasts 0.67 to 6 seconds and invincibility 6.67 to 60 seconds.
	/// </summary>
	private float numberOfNutsForFullSpecialModeLength = 36;	// Recommended to use as 12 * a whole number
	private float maxMultipleForSpecialModeLength = 3;
	
	private float minimumSpecialModeLengthNuts = 12;
		
	public GameObject shieldObject;
	public Material blueShieldMaterial;
	public Material redShieldMaterial;
	
	public GameObject billboardObject;
	public Material blueBillboardMaterial;
	public Material redBillboardMaterial;
	
	public particleChildrenActivatorScript blueParticleEmitterScript;
	public particleChildrenActivatorScript redParticleEmitterScript;
	public particleChildrenActivatorScript invincibleParticleEmitterScript;
	
	public AudioSource sfxAudioSource;
	public AudioSource invincibleAudioSource;
	
	public AudioClip fireballAudioClip;
	public AudioClip invincibleAudioClip;
	public AudioClip lightningAudioClip;
	
	public float fireballVolume = 0.2f;
	public float lightningVolume = 0.1f;
	public float invincibleVolume = 0.2f;
	
	private bool isSafeMode;
	private float safeModeStartTime;
	private float safeModeLength = 2;
	
	private bool isDieMode;
		
	private branchController_Script hitBranchScript;
	
	private string hitBranchItem;
	
	private nutBehavior_Script hitNutScript;
	
	private string nutSpecialMode;
	
	public virtual void Awake () {
		playerTransform = transform;
		playerRigidbody = rigidbody;
		
		// Kinematic, so triggers still fire but the physics engine never moves the player.
		playerRigidbody.isKinematic = true;
		
		// Find the level control object, and read the tree radius.  This will be used so that player stays
		//  on the outside of the tree.
		GameObject levelControl = GameObject.Find("__LevelControl");
		levelControlScript = (_levelControl_Script) levelControl.GetComponent("_levelControl_Script");
		treeSectionRadius = levelControlScript.GetTreeSectionRadius();
		
		GameObject powerUpButtonObj = GameObject.Find("Powerup_Button");
		powerUpButtonControlScript = (powerupButton_Behavior) powerUpButtonObj.GetComponent("powerupButton_Behavior");
		
		GameObject mainCamera = GameObject.FindWithTag("MainCamera");
		mainCameraTransform = mainCamera.transform;
		
		// Set the lastHitBranchPosition variable for If the player has made one unsuccessful jump.  It will go back to this
		//  position after the player dies so that he is guaranteed to make his next jump.
		lastHitPosition = levelControlScript.GetFirstBranchPosition();
				
		// Read the distance this player should be from the branch (or tree)
		playerDistanceFromTree = levelControlScript.GetPlayerDistanceFromTree();
		
		// Set this variable to say that the thing hit was not a branch
		isColliding = false;
		
		// Start the jump off
		Jump();
		
		// Determine which side of the tree to put player on.
		playerAngle = 0;
		// Adding 90 degrees turns the player to face along the orbit rather than at the tree.
		playerTransform.rotation = Quaternion.Euler(0,playerAngle + 90,0);
		
		// Set the move direction equal to its current position to avoid a problem with the camera
		// moving toward (0,0,0) at the beginning.
		playerMoveDirection = playerTransform.position;
		
		// Must come after levelControlScript is found, since EnterSpecialMode reads the nut count.
		// It resets shield, particles and sounds to the normal state.
		specialModeStartTime = 0;
		EnterSpecialMode("");
		
		isDieMode = false;
		
		if(PlayerPrefs.GetInt("CollectedPowerupBefore") == 1)
			needToPopupPowerupInfo = false;
		else
			needToPopupPowerupInfo = true;
	}
	
	public virtual void Update () {
				
		if(isJumping) {
			// The fall animation starts once upward speed drops below 10. It is skipped while the
			// hit animation plays or the player is dying.
			if((playerYVelocity < 10 && !animation["jump_down"].enabled && !animation["hit_enemy"].enabled) && !isDieMode) {
				animation.CrossFade("jump_down");
			}
		}		
		
		if(specialMode == specialStates.BLUESHIELD || specialMode == specialStates.REDSHIELD) {
			if(Time.time - specialModeStartTime > actualSpecialModeTimeLength) {
				EnterSpecialMode("");
				levelControlScript.EndSpecialMode();
				// Gravity keeps lowering playerYVelocity during the flight, so a fresh jump
				// replaces that stale value when the shield ends.
				Jump();
			}
		}
		else if(specialMode == specialStates.INVINCIBLE) {
			if(Time.time - specialModeStartTime > actualSpecialModeTimeLength) {
				EnterSpecialMode("");
			}
		}
		
		// Safe mode means that the player should not lose nuts when an enemy is hit (or respawn),
		//  and this mode should last for safeModeLength seconds.  Flicker while in this mode.
		if(isSafeMode) {
			// Hidden for 0.1 seconds of every 0.3-second cycle.
			if((Time.time * 10)%3 < 1) {
				playerRenderer.enabled = false;	
			}
			else {
				playerRenderer.enabled = true;
			}
				
			if(Time.time > safeModeStartTime + safeModeLength) {
				isSafeMode = false;
				// Re-enabled on exit so the player is never left hidden.
				playerRenderer.enabled = true;
			}
		}
		
		// Let a keyboard override mobile control in case someone is connected with an emulator.
		controlDirection = -Input.GetAxis("Horizontal");
		
		// A non-zero keyboard axis wins; otherwise device tilt steers.
		if(controlDirection == 0) {
			
			controlDirection = Input.acceleration.y;
		
			// Dead zone of 0.02. Subtracting it makes output start from zero at the edge: tilt 0.1
			// becomes 0.08, times 3.5 is 0.28.
			if(Mathf.Abs(controlDirection) <= 0.02f) {
				controlDirection = 0;
			}
			else {
				if(controlDirection >= 0) {
					controlDirection += -0.02f;
				}
				// Runs only for negative tilt, because the branch above leaves a positive value
				// positive.
				if(controlDirection <= 0) {
					controlDirection += 0.02f;
				}
			}
			
			controlDirection *= mobileMoveMultiplier;
		}
		
		if(isDieMode) {
			// A dying player can no longer steer but still falls.
			controlDirection = 0;
		}
		
		// Make sure the game is still going.
		if(Time.timeScale > 0) {
			// Move the player
			MovePlayer(currentTheme,controlDirection);
		}
	
	}

	public virtual void MovePlayer (Theme themeClass,float ctlDirection) {
		
		// Update the y velocity based on gravity. (vf = a*t +vi)
		playerYVelocity += -playerGravity * Time.deltaTime;	

		// Change the angle by moving the player direction.
		playerAngle += ctlDirection * playerMoveSpeed * Time.deltaTime;
		
		// Keep angle between (0,360)
		if(playerAngle >360)
			playerAngle += -360;
		// One correction is enough while a frame's step stays under 360 degrees. An angle of
		// exactly 360 is left as is.
		if(playerAngle < 0)
			playerAngle += 360;
			
		// When the player is in a mode, it should not be falling, but floating.  Also rotate to left or right with relation to camera
		if(specialMode == specialStates.BLUESHIELD || specialMode == specialStates.REDSHIELD) {
			playerTransform.rotation = Quaternion.Euler(0,playerAngle,0);
			// Shield flight climbs at a fixed 35 units per second whatever the jump velocity.
			playerMoveDirection.y = playerTransform.position.y + shieldFlySpeed * Time.deltaTime;		
		}
		else {
			// Adjust the player so that he looks to the left or right depending on moving angle
			if(ctlDirection > 0) {
				// Facing changes only while steering; with no input the last facing is kept.
				playerTransform.rotation = Quaternion.Euler(0,playerAngle-90,0);
			}
			else if (ctlDirection < 0) {
				playerTransform.rotation = Quaternion.Euler(0,playerAngle+90,0);
			}

			playerMoveDirection.y = playerTransform.position.y + playerYVelocity * Time.deltaTime;		
		}
		
		
		// Using angle, calculate player x and z, so that he is orbiting the center and a distance away.
		playerMoveDirection.x = (playerDistanceFromTree + treeSectionRadius)*Mathf.Sin(playerAngle * Mathf.Deg2Rad);
		playerMoveDirection.z = (playerDistanceFromTree + treeSectionRadius)*Mathf.Cos(playerAngle * Mathf.Deg2Rad);
									
		playerTransform.position = playerMoveDirection;
		
	}
	
	public virtual void Jump () {
		isJumping = true;
		playerYVelocity = jumpStrength;
		
		animation.Play("jump_up");
	}
	
	public virtual void Jump (float jumpMultiplier) {
		isJumping = true;
		playerYVelocity = jumpStrength * jumpMultiplier;
		
		animation.Play("jump_up");
	}
	
	public virtual float GetPlayerAngle () {
		return playerAngle;
	}
	
	public virtual Vector3 GetLastHitPosition () {
		return lastHitPosition;
	}
	
	public virtual float GetYVelocity () {
		return playerYVelocity;
	}
	
	public virtual bool IsPlayerJumping () {
		return isJumping;
	}
	
	public virtual void SetThemeClass (Theme themeClass) {
		currentTheme = themeClass;
	}
	
	public virtual float GetSpecialModeStartTime () {
		return specialModeStartTime;
	}
	
	public virtual void EnterSpecialMode (string modeName) {
		
		float numCollectedNuts = levelControlScript.GetNumNuts();
		
		// Fewer than 12 nuts still count as 12, and more than 108 count as 108.
		if(numCollectedNuts < minimumSpecialModeLengthNuts) {
			numCollectedNuts = minimumSpecialModeLengthNuts;
		}
		else if(numCollectedNuts > maxMultipleForSpecialModeLength * numberOfNutsForFullSpecialModeLength) {
			numCollectedNuts = maxMultipleForSpecialModeLength * numberOfNutsForFullSpecialModeLength;
		} 
		
		
		
		if(modeName == "BLUESHIELD") {
						// Make it flash for half a second
			Instantiate(fadeFromWhiteGUI_Half_Sec,Vector3.zero,Quaternion.identity);
			
			specialMode = specialStates.BLUESHIELD;
			
			shieldObject.active = true;
			shieldObject.renderer.material = blueShieldMaterial;
			
			billboardObject.active = true;
			billboardObject.renderer.material = blueBillboardMaterial;
			
			blueParticleEmitterScript.EmitParticles(true);
			redParticleEmitterScript.EmitParticles(false);
			invincibleParticleEmitterScript.EmitParticles(false);

			// With isJumping false, Update no longer switches to the fall animation during flight.
			isJumping = false;	// Effectively causes the player to fly for the duration
			specialModeStartTime = Time.time;

			animation.Play("shield_fly");
			
			// Start playing special mode sounds
			sfxAudioSource.clip = fireballAudioClip;
			sfxAudioSource.volume = fireballVolume;
			sfxAudioSource.Play();
			
			// Stop the other sound that may have been playing
			invincibleAudioSource.Stop();
			
			// Check that the music is alive
			levelControlScript.PlayMusic();

			// For example, 24 nuts gives 24/36 * 2 = 1.33 seconds.
			actualSpecialModeTimeLength = (numCollectedNuts/numberOfNutsForFullSpecialModeLength) * shieldTimeLength;
		}
		else if (modeName == "REDSHIELD") {
			// Make it flash for half a second
			Instantiate(fadeFromWhiteGUI_Half_Sec,Vector3.zero,Quaternion.identity);
			
			specialMode = specialStates.REDSHIELD;
			
			shieldObject.active = true;
			shieldObject.renderer.material = redShieldMaterial;
			
			billboardObject.active = true;
			billboardObject.renderer.material = redBillboardMaterial;
			
			blueParticleEmitterScript.EmitParticles(false);
			redParticleEmitterScript.EmitParticles(true);	
			invincibleParticleEmitterScript.EmitParticles(false);
			
			isJumping = false;	// Effectively causes the player to fly for the duration
			specialModeStartTime = Time.time;
			
			animation.Play("shield_fly");
			
			// Start playing special mode sounds
			sfxAudioSource.clip = fireballAudioClip;
			sfxAudioSource.volume = fireballVolume;
			sfxAudioSource.Play();
			
			// Stop the other sound that may have been playing
			invincibleAudioSource.Stop();
			
			// Check that the music is alive
			levelControlScript.PlayMusic();
			
			actualSpecialModeTimeLength = (numCollectedNuts/numberOfNutsForFullSpecialModeLength) * shieldTimeLength;
		}
		else if (modeName == "INVINCIBLE") {
			Instantiate(fadeFromWhiteGUI_Half_Sec,Vector3.zero,Quaternion.identity);
			
			specialMode = specialStates.INVINCIBLE;
			
			shieldObject.active = false;
			billboardObject.active = false;
			
			blueParticleEmitterScript.EmitParticles(false);
			redParticleEmitterScript.EmitParticles(false);
			invincibleParticleEmitterScript.EmitParticles(true);
			
			specialModeStartTime = Time.time;
			
			
			// Start playing special mode sounds
			invincibleAudioSource.clip = invincibleAudioClip;
			invincibleAudioSource.volume = invincibleVolume;
			invincibleAudioSource.loop = true;
						
			// Stop the fireball sound if it is still playing
			sfxAudioSource.Stop();
			invincibleAudioSource.time = 0;
			invincibleAudioSource.Play();		
			
			// Stop the music
			levelControlScript.KillMusic();
			
			// For example, 72 nuts gives 72/36 * 20 = 40 seconds.
			actualSpecialModeTimeLength = (numCollectedNuts/numberOfNutsForFullSpecialModeLength) * invincibleTimeLength;
		}
		else if (modeName == "LIGHTNING") {
			
			// Lightning acts at once and leaves the player in normal mode, so Update never times
			// it out.
			specialMode = specialStates.NORMAL;
			levelControlScript.DoLightningSpecial();
			
			shieldObject.active = false;
			billboardObject.active = false;
			
			blueParticleEmitterScript.EmitParticles(false);
			redParticleEmitterScript.EmitParticles(false);
			invincibleParticleEmitterScript.EmitParticles(false);
			
			playerTransform.rotation = Quaternion.Euler(0,playerAngle+90,0);
			
			// Start playing special mode sounds
			sfxAudioSource.clip = lightningAudioClip;
			sfxAudioSource.volume = lightningVolume;
			sfxAudioSource.Play();
			
			// Stop the other sound that may have been playing
			invincibleAudioSource.Stop();
			
			// Check that the music is alive
			levelControlScript.PlayMusic();
		}
		else {
			specialMode = specialStates.NORMAL;
			
			shieldObject.active = false;
			billboardObject.active = false;
			
			blueParticleEmitterScript.EmitParticles(false);
			redParticleEmitterScript.EmitParticles(false);
			invincibleParticleEmitterScript.EmitParticles(false);
			
			playerTransform.rotation = Quaternion.Euler(0,playerAngle+90,0);
			
			// Stop all of the sounds
			sfxAudioSource.Stop();
			invincibleAudioSource.Stop();
			
			// Check that the music is alive
			levelControlScript.PlayMusic();
		}
	}
	
	/// <summary>
	/// Lightning and normal mode both report an empty string.
	/// </summary>
	public virtual string GetSpecialMode () {
		if(specialMode == specialStates.BLUESHIELD) {
			return "BLUESHIELD";
		}
		else if(specialMode == specialStates.REDSHIELD) {
			return "REDSHIELD";
		}
		else if(specialMode == specialStates.INVINCIBLE) {
			return "INVINCIBLE";
		}
		else {
			return "";
		}
	}
	
	public virtual float GetSpecialModeLength () {
		// Returns the base shield length, not the nut-scaled length in use.
		return shieldTimeLength;
	}
	
	public virtual void EnterSafeMode () {
		isSafeMode = true;
		safeModeStartTime = Time.time;
	}
	
	public virtual void EnterDieMode () {
		
		levelControlScript.PlayerDies();
		
		isDieMode = true;
	}
	
	public virtual void OnTriggerEnter (Collider hit) {
		
		isColliding = true;
		
		if(hit.transform.tag == "Branch") {
			// Branches only count when falling, so the player passes up through them.
			if(playerYVelocity < 0) {
				// Shield flight passes through branches, and a dying player falls through them.
				if((specialMode != specialStates.BLUESHIELD && specialMode != specialStates.REDSHIELD) && !isDieMode) {
					lastHitPosition = hit.transform.position;
					
				
					hitBranchScript = (branchController_Script) hit.gameObject.GetComponent(typeof(branchController_Script));
					hitBranchScript.StartBobbing();
					
						
					// Check if a branch item is present, and activate if it is:
					hitBranchItem = hitBranchScript.GetItem();
					if(hitBranchItem == "Trampoline") {
						// Trampoline gives 1.25 times the jump strength (37.5); the spring gives
						// 1.5 times (45).
						Jump(1.25f);
						levelControlScript.PlayBranchItemSound(hitBranchItem,lastHitPosition);
					}
					else if(hitBranchItem == "Spring") {
						Jump (1.5f);
						levelControlScript.PlayBranchItemSound(hitBranchItem,lastHitPosition);
					}
					else {
						Jump();
					}
				}
			}
		}
		else if(hit.transform.tag == "Platform") {
			if(playerYVelocity < 0) {
				if((specialMode != specialStates.BLUESHIELD && specialMode != specialStates.REDSHIELD) && !isDieMode) {
					lastHitPosition = hit.transform.position;
							
					Jump();
					
					// If the thing you hit is a breaking platform, then activate it
					if(hit.gameObject.GetComponent(typeof(breakingPlatform_Behavior))) {
						breakingPlatform_Behavior breakingPlatformBehaviorClass;
						
						breakingPlatformBehaviorClass = (breakingPlatform_Behavior)hit.gameObject.GetComponent(typeof(breakingPlatform_Behavior));
                       
						breakingPlatformBehaviorClass.BreakPlatform();
	
					}
					
					
					hitBranchScript = (branchController_Script) hit.gameObject.GetComponent(typeof(branchController_Script));
					if(hitBranchScript) {
						hitBranchScript.StartBobbing();
					}
					
					movingPlatformBehavior movingPlatformBehaviorClass;
					
					movingPlatformBehaviorClass = (movingPlatformBehavior)hit.gameObject.GetComponent(typeof(movingPlatformBehavior));
					
					if(movingPlatformBehaviorClass) {
						movingPlatformBehaviorClass.PlaySoundEffect();
					}
				}
			}
		}
		else if(hit.transform.tag == "Enemy") {
			// Enemies are ignored during safe-mode flicker and once dying.
			if(!isSafeMode && !isDieMode) {
				// Any powered mode destroys the enemy instead of hurting the player.
				if(specialMode == specialStates.BLUESHIELD || specialMode == specialStates.REDSHIELD || specialMode == specialStates.INVINCIBLE) {
					levelControlScript.CreateSmokePuff(hit.gameObject.transform.position);
					levelControlScript.AddToKilledEnemies(1);
					
					Destroy(hit.gameObject);
				}
				else {
					// With nuts left, the hit costs nuts and grants safe mode. With none, the run
					// ends.
					if(levelControlScript.GetNumNuts() > 0) {
						levelControlScript.LoseNuts(hit.transform.position);
						animation.Play("hit_enemy");
						EnterSafeMode();
					}
					else {
						animation.Play("hit_enemy");
						EnterDieMode();
					}
				}
			}
		}
		else if(hit.transform.tag == "Nut" && !isDieMode) {
			levelControlScript.AddNuts(1);
			levelControlScript.CreateSparkleParticles(hit.gameObject.transform.position);
			
			hitNutScript = (nutBehavior_Script) hit.gameObject.GetComponent("nutBehavior_Script");
			nutSpecialMode = hitNutScript.GetSpecialMode();
			
			// A power-up nut is not used at once; it loads the button. During shield flight its
			// power is dropped, but the nut still counts.
			if(nutSpecialMode != "" &&  specialMode != specialStates.BLUESHIELD && specialMode != specialStates.REDSHIELD) {
				powerUpButtonControlScript.SetMode(nutSpecialMode);
				
				if(needToPopupPowerupInfo == true) {
					levelControlScript.CreateInfoPopup("\n\nYou've collected\na power-up nut!\n\nThe more regular\nnuts you collect,\nthe longer the\npower-ups will last!");
					// Saved to PlayerPrefs so the popup shows only on the first power-up across
					// runs.
					PlayerPrefs.SetInt("CollectedPowerupBefore",1);
					needToPopupPowerupInfo = false;
				}
			}
			
			Destroy(hit.gameObject);
		}
		else if(hit.transform.tag == "Game_Over_Trigger") {
			powerUpButtonControlScript.SetMode("");
			levelControlScript.DoEndScreen();
			// Destroys the player itself, so nothing here runs after this.
			Destroy(gameObject);
		}
		else if(hit.transform.tag == "LiteTreeTop") {
			// The coroutine runs on the level control object, so it does not depend on this object
			// staying alive.
			levelControlScript.StartCoroutine(levelControlScript.DoLiteEndScreen());
			EnterSpecialMode("");
		}
	}
	
	public virtual void OnTriggerExit (Collider hit) {
		isColliding = false;
	}
	
	public virtual void OnTriggerStay (Collider hit) {
		isColliding = true;
	}
	
	public virtual void PlayerIsInvisible () {
		// The run ends only when the player drops out of view below the camera, not above it.
		if(playerTransform.position.y < mainCameraTransform.position.y) {
			powerUpButtonControlScript.SetMode("");
			levelControlScript.DoEndScreen();
			Destroy(gameObject);
		}
	}
	
}
