/*
 * Shows a popup that grows in with an overshoot, waits for a tap or click on its okay button, then
 * fades and shrinks out and destroys itself. Awake records the starting alphas and scale and
 * starts the grow-in. Update then runs one phase per frame: grow in, wait for input, or fade out.
 * Timing uses the unscaled realtimeSinceStartup clock, so the popup still animates when
 * Time.timeScale is zero. ClosePopup starts the fade, and EndPopup sends InfoPopupClosed to
 * objectToNotifyWhenClosed.
 */
using UnityEngine;


public class InfoPopup : MonoBehaviour {
	public GUITexture popupBackground;
	private float popupBackgroundStartAlpha;
	public GUIText popupGUIText;
	private float popupGUITextStartAlpha;
	public GUITexture okayButton;
	private float okayButtonStartAlpha;
	public GameObject objectToNotifyWhenClosed;
	private bool isAnimatingIn;
	private bool isAnimatingOut;
	private float startTime;
	private float animationLength = 0.2f;
	private Vector3 originalScale;
	private Transform thisTransform;
	private Touch touch;

	/// <summary>
	/// GUI elements are placed in viewport coordinates, so (0.5, 0.5) is the centre of the screen;
	/// the large z sorts the popup in front of other GUI elements.
	/// </summary>
	private Vector3 startPosition = new Vector3(0.5f, 0.5f, 99999);	
	
	public virtual void Awake (){
		thisTransform = transform;
		originalScale = thisTransform.localScale;
		// Scale starts at zero so nothing shows before the grow-in.
		thisTransform.localScale = Vector3.zero;
		thisTransform.position = startPosition;
		popupBackgroundStartAlpha = popupBackground.color.a;
		popupGUITextStartAlpha = popupGUIText.material.color.a;
		okayButtonStartAlpha = okayButton.color.a;
		startTime = Time.realtimeSinceStartup;
		isAnimatingIn = true;
		isAnimatingOut = false;
	}
	
	public virtual void Update (){
		if(isAnimatingIn)
		{
			// The grow-in has two legs: from 0 to 1.5x the original scale over animationLength
			// (0.2 s), then back down to 1x over the next 0.1 s. For example, at 0.25 s the second
			// leg is halfway, giving 1.25x.
			if(Time.realtimeSinceStartup - startTime < animationLength)
				thisTransform.localScale = Vector3.Lerp(Vector3.zero, originalScale * 1.5f, (Time.realtimeSinceStartup - startTime) / animationLength);
			else if(Time.realtimeSinceStartup - startTime < animationLength * 1.5f)
				thisTransform.localScale = Vector3.Lerp(originalScale * 1.5f, originalScale, (Time.realtimeSinceStartup - startTime - animationLength) / (0.5f * animationLength));
			// After 0.3 s the scale snaps to exactly the original, because the last frame of the
			// second leg can stop short of it.
			if(Time.realtimeSinceStartup - startTime > animationLength * 1.5f)
			{
				isAnimatingIn = false;
				thisTransform.localScale = originalScale;
			}
			
		}
		else if(isAnimatingOut)
		{
			Color textColor = popupGUIText.material.color;
			// Each alpha goes from the value captured in Awake to zero over animationLength; Lerp
			// clamps t, so late frames stay at zero.
			textColor.a = Mathf.Lerp(popupGUITextStartAlpha, 0, ((Time.realtimeSinceStartup - startTime) / animationLength));
			popupGUIText.material.color = textColor;
			Color backgroundColor = popupBackground.color;
			backgroundColor.a = Mathf.Lerp(popupBackgroundStartAlpha, 0, ((Time.realtimeSinceStartup - startTime) / animationLength));
			popupBackground.color = backgroundColor;
			Color buttonColor = okayButton.color;
			buttonColor.a = Mathf.Lerp(okayButtonStartAlpha, 0, ((Time.realtimeSinceStartup - startTime) / animationLength));
			okayButton.color = buttonColor;
			thisTransform.localScale = Vector3.Lerp(originalScale, originalScale * 0.75f, ((Time.realtimeSinceStartup - startTime) / animationLength));
			if(Time.realtimeSinceStartup - startTime > animationLength)
				EndPopup();
		}
		else
		{
			// Input is only checked between the end of the grow-in and the start of the fade. A
			// touch counts only in its Began phase, and the mouse is checked only when there are
			// no touches.
			if(Input.touchCount > 0)
			{
				touch = Input.GetTouch (0);
				if(touch.phase == TouchPhase.Began && okayButton.HitTest (touch.position))
					ClosePopup ();
			}
			else if(Input.GetMouseButtonDown (0) && okayButton.HitTest (Input.mousePosition))
				ClosePopup ();
		}
	
	}
	
	public virtual void SetText ( string newText  ){
		popupGUIText.text = newText;	
	}
	
	public virtual void SetObjectToNotify ( GameObject obj  ){
		objectToNotifyWhenClosed = obj;
	}
	
	public virtual void ClosePopup (){
		isAnimatingOut = true;
		startTime = Time.realtimeSinceStartup;
	}
	
	public virtual void EndPopup (){
		isAnimatingOut = false;
		// objectToNotifyWhenClosed must be assigned by this point, or this call fails; the
		// receiver need not implement InfoPopupClosed.
		objectToNotifyWhenClosed.SendMessage( "InfoPopupClosed", SendMessageOptions.DontRequireReceiver);
		Destroy (gameObject);
	}
}
