/*
 * Plays a timed banner: the text slides in from the left, flashes, holds centred while a copy
 * behind it grows and fades, then slides out to the right. Both objects are then destroyed. Awake
 * caches the components and records the start time. Update picks the phase purely from the time
 * elapsed since then, so the whole run lasts animateTime + stayTime + animateTime = 2.4 s. SetText
 * writes the same string to both texts.
 */
using System;
using UnityEngine;
[Serializable]
public class announcementTextBehavior : MonoBehaviour
{
    private GameObject thisGUITextObject;
    private GUIText thisGUIText;
    private Transform thisTransform;
    private GUIText highlightGUIText;
    private Transform highlightGUITextTransform;
    public GameObject highlightGUITextObject;
    public Material defaultFontMaterial;
    public Material whiteFontMaterial;
    private float startTime = 0f;
    /// <summary>
    /// Positions are in viewport units: x 0.5 is centred, while -0.5 and 1.5 lie fully off-screen.
    /// </summary>
    private Vector3 targetPos = new Vector3(0.5f, 0.5f, 10000f);
    private Vector3 startPos = new Vector3(-0.5f, 0.5f, 10000f);
    private Vector3 endPos = new Vector3(1.5f, 0.5f, 10000f);
    private float animateTime = 0.2f;
    private float flashTime = 0.07f;
    private float stayTime = 2f;
    public virtual void Awake()
    {
        thisGUIText = this.guiText;
        thisTransform = this.transform;
        thisGUITextObject = this.gameObject;
        highlightGUIText = ((GUIText)highlightGUITextObject.GetComponent(typeof(GUIText)));
        highlightGUITextTransform = ((Transform)highlightGUITextObject.GetComponent(typeof(Transform)));
        // The timeline starts when the object wakes, not when SetText is called.
        startTime = Time.time;
        thisTransform.position = startPos;
        thisGUIText.material = defaultFontMaterial;
    }
    public virtual void Update()
    {
        // With the defaults the phases are: 0–0.2 s slide in while alpha goes from 0 to 1;
        // 0.2–0.27 white; 0.27–0.34 default; 0.34–0.41 white; 0.41–2.2 hold; 2.2–2.4 slide out and
        // fade.
        if ((Time.time - startTime) < animateTime) {
            thisTransform.position = Vector3.Lerp(startPos, targetPos, ((Time.time - startTime) / animateTime));
            Color textColor = thisGUIText.material.color;
            textColor.a = Mathf.Lerp(0, 1, ((Time.time - startTime) / animateTime));
            thisGUIText.material.color = textColor;
        }
        else if ((Time.time - startTime) < (animateTime + flashTime)) {
            thisGUIText.material = whiteFontMaterial;
        }
        else if ((Time.time - startTime) < (animateTime + flashTime + flashTime)) {
            thisGUIText.material = defaultFontMaterial;
        }
        else if ((Time.time - startTime) < ((animateTime + flashTime + flashTime) + flashTime)) {
            thisGUIText.material = whiteFontMaterial;
        }
        else if ((Time.time - startTime) < (animateTime + stayTime)) {
            // Snaps position and alpha to their final values, since the slide-in frames may stop
            // short of t = 1.
            thisGUIText.material = defaultFontMaterial;
            thisTransform.position = targetPos;
            Color textColor = thisGUIText.material.color;
            textColor.a = 1;
            thisGUIText.material.color = textColor;
            // The time passed since the slide-in ended is used directly as t. The highlight
            // therefore reaches scale 1.5 and alpha 0 one second later (at 1.2 s) and stays there,
            // because Lerp clamps t to 1.
            highlightGUITextTransform.localScale = Vector3.Lerp(new Vector3(1, 1, 1), new Vector3(1.5f, 1.5f, 1.5f), (((Time.time - startTime) - animateTime)));
            Color highlightColor = highlightGUIText.material.color;
            highlightColor.a = Mathf.Lerp(1, 0, ((Time.time - startTime) - animateTime));
            highlightGUIText.material.color = highlightColor;
        }
        else if ((Time.time - startTime) < ((animateTime + stayTime) + animateTime)) {
            Color highlightColor = highlightGUIText.material.color;
            highlightColor.a = 0;
            highlightGUIText.material.color = highlightColor;
            // Elapsed time minus 2.2 s, divided by 0.2 s, gives the 0-to-1 progress of the
            // slide-out; e.g. at 2.3 s the text is halfway to x = 1.5 with alpha 0.5.
            thisTransform.position = Vector3.Lerp(targetPos, endPos, ((((Time.time - startTime) - animateTime) - stayTime) / animateTime));
            Color textColor = thisGUIText.material.color;
            textColor.a = Mathf.Lerp(1, 0, ((((Time.time - startTime) - animateTime) - stayTime) / animateTime));
            thisGUIText.material.color = textColor;
        }
        else if ((Time.time - startTime) > ((animateTime + stayTime) + animateTime)) {
            // Both objects are removed together, so the highlight never outlives the banner.
            Destroy(highlightGUITextObject);
            Destroy(thisGUITextObject);
        }
    }
    /// <summary>
    /// Uses the highlight component cached in Awake, so it must be called after Awake has run.
    /// </summary>
    public virtual void SetText(string newText)
    {
        thisGUIText.text = newText;
        highlightGUIText.text = newText;
    }
}
