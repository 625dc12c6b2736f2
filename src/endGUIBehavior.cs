/*
 * Runs the end-of-run results screen. Awake hides every results widget and, when the lite_version
 * preference is 1, points the main-menu button at buy_screen. Activate reads the nut count and
 * highest height from the level control script, saves a new high score when it is beaten, shows
 * the results and hides the in-game HUD. It then starts a count-up that Update plays out over
 * animationLength seconds. Heights arrive in meters and are shown in feet unless the level is
 * metric. SetUnlockedItemsText must be called after any Deactivate and before Activate, because
 * Deactivate clears the text and Activate reads it only once.
 */
using System;
using UnityEngine;

[Serializable]
public class endGUIBehavior : MonoBehaviour
{
    public GUITexture highScoreBadgeGUI;
    public highScoreBadgeBehavior highScoreBadgeScript;
    public GUITexture highScoreBadgeHighlight;
    public GUITexture backgroundGUI;
    public GUIText heightDescText;
    public GUIText heightValueText;
    public GUIText nutsDescText;
    public GUIText nutsValueText;
    public GUIText highScoreDescText;
    public GUIText highScoreValueText;
    public _levelControl_Script levelControlScript;
    public GUITexture pauseButton;
    public GUIText inGameGUINutsText;
    public GUIText inGameGUINutsValue;
    public GUIText inGameGUIHeightText;
    public GUIText inGameGUIHeightValue;
    public GUITexture powerUpButton;
    public GUITexture dividingLine;
    public GUIText unlockedDescText;
    public GUIText unlockedValueText;
    /// <summary>
    /// An empty value keeps the unlocked section hidden in Activate, and Deactivate resets it to
    /// empty.
    /// </summary>
    private string unlockedItemsText;
    public GUITexture gameOverText;
    public GUITexture playAgainButton;
    public GUITexture mainMenuButton;
    private int targetNuts;
    private int targetHeight;
    private bool isAnimating;
    private float startTime;
    private float animationLength = 1.5f;
    private int heightValue;
    private int nutsValue;
    private float highScore;
    public button_general_behavior mainMenuButtonScript;
    /// <summary>
    /// Heights, including the saved high score, are kept in meters; only the displayed text is
    /// converted.
    /// </summary>
    private float metersToFeet = 3.28084f;
	
	public virtual void Awake()
	{
		Deactivate(  );
		if ( PlayerPrefs.GetInt( "lite_version" ) == 1 )
		{
			mainMenuButtonScript.SetLevelToLoad(  "buy_screen"  );
		}
	}
	
	public virtual void Update()
	{
		if ( isAnimating )
		{
			// Lerp clamps its fraction to 0..1, so the shown value never passes the target, and
			// the cast truncates. Example: with a target of 80, 0.75 s after Activate the fraction
			// is 0.5 and the value is 40.
			heightValue = ( int )Mathf.Lerp( 0, targetHeight, ( ( Time.time - startTime ) / animationLength ) );
			if ( levelControlScript.IsMetric(  ) )
			{
				heightValue = Mathf.RoundToInt( heightValue );
				heightValueText.text = string.Empty + heightValue + "m";
			}
			else
			{
				// Example: 40 m times 3.28084 is 131.2, which rounds to 131 ft.
				heightValue = Mathf.RoundToInt( heightValue * metersToFeet );
				heightValueText.text = string.Empty + heightValue + "ft";
			}
			nutsValue = ( int )Mathf.Lerp( 0, targetNuts, ( ( Time.time - startTime ) / animationLength ) );
			nutsValueText.text = string.Empty + nutsValue;
			// Once the time is up, the exact final values are written once and animating stops, so
			// later frames do no work.
			if ( ( Time.time > ( startTime + animationLength ) ) )
			{
				isAnimating = false;
				nutsValueText.text = string.Empty + targetNuts;
				if ( levelControlScript.IsMetric(  ) )
				{
					heightValue = Mathf.RoundToInt( targetHeight );
					heightValueText.text = string.Empty + heightValue + "m";
				}
				else
				{
					heightValue = Mathf.RoundToInt( targetHeight * metersToFeet );
					heightValueText.text = string.Empty + heightValue + "ft";
				}
			}
		}
	}
	
	public virtual void Activate()
	{
		backgroundGUI.enabled = true;
		startTime = Time.time;
		isAnimating = true;
		targetNuts = levelControlScript.GetNumNuts(  );
		targetHeight = levelControlScript.GetPlayerMaxHeight(  );
		highScore = PlayerPrefs.GetFloat( "high_score" );
		// The comparison is strict, so equalling the saved score does not show the badge. A
		// missing key reads as 0, so any positive first height becomes a new high score.
		if ( ( targetHeight > highScore ) )
		{
			highScore = targetHeight;
			PlayerPrefs.SetFloat( "high_score", targetHeight );
			highScoreBadgeGUI.enabled = true;
			highScoreBadgeHighlight.enabled = true;
			highScoreBadgeScript.Activate(  );
		}
		if ( levelControlScript.IsMetric(  ) )
		{
			highScoreValueText.text = string.Empty + Mathf.RoundToInt( highScore ) + "m";
		}
		else
		{
			highScoreValueText.text = string.Empty + Mathf.RoundToInt( highScore * metersToFeet ) + "ft";
		}
		heightDescText.enabled = true;
		heightValueText.enabled = true;
		nutsDescText.enabled = true;
		nutsValueText.enabled = true;
		highScoreValueText.enabled = true;
		highScoreDescText.enabled = true;
		if ( unlockedItemsText != string.Empty )
		{
			dividingLine.enabled = true;
			unlockedDescText.enabled = true;
			unlockedValueText.enabled = true;
			unlockedValueText.text = unlockedItemsText;
		}
		gameOverText.enabled = true;
		playAgainButton.enabled = true;
		mainMenuButton.enabled = true;
		// The in-game HUD and pause button are switched off so they cannot be used behind the
		// results.
		powerUpButton.enabled = false;
		pauseButton.enabled = false;
		inGameGUINutsText.enabled = false;
		inGameGUINutsValue.enabled = false;
		inGameGUIHeightText.enabled = false;
		inGameGUIHeightValue.enabled = false;
	}
	
	public virtual void Deactivate()
	{
		highScoreBadgeGUI.enabled = false;
		highScoreBadgeHighlight.enabled = false;
		backgroundGUI.enabled = false;
		heightDescText.enabled = false;
		heightValueText.enabled = false;
		nutsDescText.enabled = false;
		nutsValueText.enabled = false;
		highScoreValueText.enabled = false;
		highScoreDescText.enabled = false;
		gameOverText.enabled = false;
		playAgainButton.enabled = false;
		mainMenuButton.enabled = false;
		dividingLine.enabled = false;
		unlockedDescText.enabled = false;
		unlockedValueText.enabled = false;
		unlockedItemsText = string.Empty;
	}
	
	public virtual void SetUnlockedItemsText( string newText )
	{
		unlockedItemsText = newText;
	}
}
