/*
 * Animates the high-score badge stamping onto the screen. Start records the badge's placed
 * position and scale as the end state, so it must run before Activate. Activate restarts the clock
 * and plays the stamp sound. Update then waits pauseLength seconds, moves and shrinks the badge
 * from its start values to the end state over animationLength, and finally runs a second phase of
 * the same length that grows and fades the highlight.
 */
using System;
using UnityEngine;

[Serializable]
public class highScoreBadgeBehavior : MonoBehaviour
{
    private Transform thisTransform;
    private float startTime;
    private Vector3 endPosition;
    private Vector3 startPosition = new Vector3( -0.5f, -0.08f, 10000 );
    public AudioSource stampSoundEffect;
    private Vector3 endScale;
    private Vector3 startScale = new Vector3( 1.5f, 1, 1 );
    private bool isAnimating;
    private bool isHighlightAnimating;
    private float animationLength = 0.3f;
    private float pauseLength = 2f;
    public Transform highlightTransform;
    public GUITexture highlightGUITexture;
	
	public virtual void Start()
	{
		thisTransform = transform;
		endPosition = thisTransform.position;
		endScale = thisTransform.localScale;
		isAnimating = false;
		isHighlightAnimating = false;
	}
	
	public virtual void Activate()
	{
		startTime = Time.time;
		isAnimating = true;
		isHighlightAnimating = false;
		stampSoundEffect.Play(  );
	}
	
	public virtual void Update()
	{
		if ( isAnimating )
		{
			// During the pause the fraction is negative, and Lerp clamps it to 0, which holds the
			// badge at its start values. Example: 2.15 s after Activate the fraction is (2.15 - 2)
			// / 0.3 = 0.5.
			thisTransform.position = Vector3.Lerp( startPosition, endPosition, ( ( Time.time - startTime - pauseLength ) / animationLength ) );
			thisTransform.localScale = Vector3.Lerp( startScale, endScale, ( ( Time.time - startTime - pauseLength ) / animationLength ) );
			if ( ( ( Time.time - startTime - pauseLength ) > animationLength ) )
			{
				isAnimating = false;
				thisTransform.position = endPosition;
				thisTransform.localScale = endScale;
				isHighlightAnimating = true;
			}
		}
		if ( isHighlightAnimating )
		{
			highlightTransform.localScale = Vector3.Lerp( Vector3.one, new Vector3( 1.5f, 1.5f, 1 ), ( ( ( Time.time - startTime - pauseLength ) - animationLength ) / animationLength ) );
			Color highlightColor = highlightGUITexture.color;
			highlightColor.a = Mathf.Lerp( 1, 0, ( ( ( Time.time - startTime - pauseLength ) - animationLength ) / animationLength ) );
			highlightGUITexture.color = highlightColor;
			if ( ( ( ( Time.time - startTime - pauseLength ) - animationLength ) > animationLength ) )
			{
				Color clearedColor = highlightGUITexture.color;
				clearedColor.a = 0;
				highlightGUITexture.color = clearedColor;
				isHighlightAnimating = false;
			}
		}
	}
}
