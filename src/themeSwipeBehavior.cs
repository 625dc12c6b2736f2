/*
 * Turns horizontal swipes across this GUITexture into theme changes on the title menu. The press
 * position is remembered when a touch or left click begins on the texture. When the press ends on
 * the texture, the horizontal travel decides whether to call SwapThemeDown, SwapThemeUp or
 * nothing.
 */
using System;
using UnityEngine;
[Serializable]
public class themeSwipeBehavior : MonoBehaviour
{
    public TitleMenuOnScreenGUIBehavior titleScreenGUIScript;
    private Touch touch;
    private float touchStartX = 0f;
    private GUITexture thisGUITexture;
    private float minimumTouchLengthPercent = 0.25f;
    private float minimumTouchLengthPixels = 0f;
    public virtual void Start()
    {
        thisGUITexture = this.guiTexture;
        // Computed once from the screen width at Start; e.g. on a 1024-pixel-wide screen a swipe
        // must travel more than 256 pixels.
        minimumTouchLengthPixels = (minimumTouchLengthPercent * Screen.width);
    }
    public virtual void Update()
    {
        if (Input.touchCount > 0) {
            touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began) {
                if (thisGUITexture.HitTest(touch.position)) {
                    touchStartX = touch.position.x;
                }
            }
            if (touch.phase == TouchPhase.Ended) {
                if (thisGUITexture.HitTest(touch.position)) {
                    // Travel at or under the threshold counts as a tap and does nothing; e.g.
                    // moving from x 100 to 400 covers 300 px, which exceeds 256, and is rightward,
                    // so it calls SwapThemeDown.
                    if (Mathf.Abs(touch.position.x - touchStartX) <= minimumTouchLengthPixels) {
                    }
                    else {
                        // Rightward motion (or equal positions) maps to SwapThemeDown, and
                        // leftward motion maps to SwapThemeUp.
                        if (touchStartX <= touch.position.x) {
                            titleScreenGUIScript.SwapThemeDown();
                        }
                        else {
                            titleScreenGUIScript.SwapThemeUp();
                        }
                    }
                }
            }
        }
        else if (Input.GetMouseButtonDown(0) && thisGUITexture.HitTest(Input.mousePosition)) {
            // Mouse press and release mirror the touch path, but they are checked only on frames
            // with no active touches.
            touchStartX = Input.mousePosition.x;
        }
        else if (Input.GetMouseButtonUp(0)) {
            if (thisGUITexture.HitTest(Input.mousePosition)) {
                if (Mathf.Abs(Input.mousePosition.x - touchStartX) <= minimumTouchLengthPixels) {
                }
                else {
                    if (touchStartX <= Input.mousePosition.x) {
                        titleScreenGUIScript.SwapThemeDown();
                    }
                    else {
                        titleScreenGUIScript.SwapThemeUp();
                    }
                }
            }
        }
    }
}
