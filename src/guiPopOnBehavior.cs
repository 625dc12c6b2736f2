/*
 * Animates a GUITexture or GUIText each time it becomes enabled, either fading its alpha from 0 to
 * 1 or popping its scale up from zero to 1.5 times its size and back. Start records the original
 * scale and whether the element starts enabled. Each Update first advances any running animation.
 * It then compares the current enabled flag with lastFrameWasEnabled, starting an animation when
 * the element turns on and cancelling it when it turns off. When both components exist, the
 * GUIText is used.
 */
using UnityEngine;

[System.Serializable]
public enum popUpValues {PopUp, FadeIn}
[System.Serializable]
public class guiPopOnBehavior : MonoBehaviour
{
    public float delay = 0F;
    public float animationLength = .2f;
    public popUpValues popUpOrFade = popUpValues.PopUp;
    private float startTime;
    private bool isAnimating;
    private Transform thisTransform;
    private GUITexture thisGUITexture;
    private GUIText thisGUIText;
    private Vector3 originalScale;
    private bool lastFrameWasEnabled;
    public bool animateOnLoad;

    public virtual void Start ()
    {
        isAnimating = false;
        thisTransform = transform;

        // The scale is read before any pop runs, so each pop grows from zero and settles back on
        // this size.
        originalScale = thisTransform.localScale;
        thisGUITexture = GetComponent<GUITexture>();
        thisGUIText = GetComponent<GUIText>();

        if (!thisGUITexture && !thisGUIText)
            Debug.Log("The GameObject the PopUp Script is attached to doesn't have a GUITexture or GUIText component!  You need to fix this.");

        // Without animateOnLoad, being enabled at load is no edge to animate on.
        lastFrameWasEnabled = thisGUIText ? thisGUIText.enabled : thisGUITexture && thisGUITexture.enabled;

        if (animateOnLoad)
        {
            startTime = Time.time;
            isAnimating = true;
            // Marking the element enabled stops Update's edge check from restarting the animation;
            // if the element is actually disabled, the first Update cancels the animation instead.
            lastFrameWasEnabled = true;
        }
    }

    public virtual void Update ()
    {
        if (isAnimating)
        {
            if (popUpOrFade == popUpValues.FadeIn)
            {
                if (thisGUIText)        //if we're dealing with a GUIText
                {
                    Color c = thisGUIText.material.color;
                    // Lerp clamps its fraction, so alpha stays 0 through the delay; with delay .5
                    // and length .2, 0.6 seconds after start gives (0.6 - 0.5) / 0.2 = 0.5 alpha.
                    c.a = Mathf.Lerp(0, 1, (Time.time - startTime - delay)/animationLength);
                    thisGUIText.material.color = c;
                }
                else                    //if it's a GUITexture
                {
                    Color c = thisGUITexture.color;
                    c.a = Mathf.Lerp(0, 1, (Time.time - startTime - delay)/animationLength);
                    thisGUITexture.color = c;
                }
                //clean up if it's done
                if (Time.time - startTime - delay > animationLength)
                {
                    isAnimating = false;
                    if (thisGUIText)        //if we're dealing with a GUIText
                    {
                        Color c = thisGUIText.material.color;
                        c.a = 1;
                        thisGUIText.material.color = c;
                    }
                    else                    //if it's a GUITexture
                    {
                        Color c = thisGUITexture.color;
                        c.a = 1;
                        thisGUITexture.color = c;
                    }
                }
            }
            else                //Pop Up
            {
                if (Time.time - startTime - delay < animationLength)            //growing 
                {
                    // Clamping keeps the scale at zero during the delay; with length .2, 0.1
                    // seconds in gives 0.75 times the original scale.
                    thisTransform.localScale = Vector3.Lerp(Vector3.zero, originalScale * 1.5f, (Time.time - startTime - delay) / animationLength);
                }
                else if (Time.time - startTime - delay < animationLength * 1.5f)                           //shrinking
                {
                    // Shrinking takes half the grow time: with length .2, 0.25 seconds in gives a
                    // fraction of 0.5 and 1.25 times the original scale, finishing at 0.3 seconds.
                    thisTransform.localScale = Vector3.Lerp(originalScale * 1.5f, originalScale, (Time.time - startTime - delay - animationLength) / (.5f * animationLength));
                }
                //clean up if it's done
                if (Time.time - startTime - delay > animationLength * 1.5f)
                {
                    isAnimating = false;
                    thisTransform.localScale = originalScale;
                }
            }
        }
            

        // Turning the element off mid-animation leaves its scale or alpha where it stopped; the
        // next time it turns on, the animation restarts from zero.
        if (thisGUIText)
        {
            if (thisGUIText.enabled && !lastFrameWasEnabled)
            {
                startTime = Time.time;
                isAnimating = true;
                lastFrameWasEnabled = true;
            }
            if (lastFrameWasEnabled && !thisGUIText.enabled)
            {
                isAnimating = false;
                lastFrameWasEnabled = false;
            }
        }
        
        else
        {
            if (thisGUITexture.enabled && !lastFrameWasEnabled)
            {
                startTime = Time.time;
                isAnimating = true;
                lastFrameWasEnabled = true;
            }
            if (lastFrameWasEnabled && !thisGUITexture.enabled)
            {
                isAnimating = false;
                lastFrameWasEnabled = false;
            }
        }
    }
    
}
