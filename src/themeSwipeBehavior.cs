using System;
[Serializable]
public class themeSwipeBehavior : UnityEngine.MonoBehaviour
{
    public TitleMenuOnScreenGUIBehavior titleScreenGUIScript;
    private UnityEngine.Touch touch;
    private float touchStartX = 0f;
    private UnityEngine.GUITexture thisGUITexture;
    /// <summary>
    /// A swipe must cover more than a quarter of the screen width, e.g. over 160 px on a 640 px
    /// wide screen, to change theme.
    /// </summary>
    private float minimumTouchLengthPercent = 0.25f;
    private float minimumTouchLenghPixels = 0f;
    public virtual void Start()
    {
        thisGUITexture = this.guiTexture;
        // The pixel threshold is fixed at Start, so a later change in screen width keeps the old
        // value.
        minimumTouchLenghPixels = (minimumTouchLengthPercent * UnityEngine.Screen.width);
    }
    public virtual void Update()
    {
        if (UnityEngine.Input.touchCount > 0) {
            touch = UnityEngine.Input.GetTouch(0);
            if (touch.phase == UnityEngine.TouchPhase.Began) {
                // The start is recorded only when the press begins on this texture; otherwise the
                // previous touchStartX is kept.
                if (thisGUITexture.HitTest(touch.position)) {
                    touchStartX = touch.position.x;
                }
            }
            if (touch.phase == UnityEngine.TouchPhase.Ended) {
                // The release must also land on the texture, so a swipe ending off it does
                // nothing.
                if (thisGUITexture.HitTest(touch.position)) {
                    if (UnityEngine.Mathf.Abs(touch.position.x - touchStartX) <= minimumTouchLenghPixels) {
                    }
                    else {
                        // Moving right, or exactly at the threshold edge, goes down; moving left
                        // goes up.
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
        else if (UnityEngine.Input.GetMouseButtonDown(0) && thisGUITexture.HitTest(UnityEngine.Input.mousePosition)) {
            touchStartX = UnityEngine.Input.mousePosition.x;
        }
        else if (UnityEngine.Input.GetMouseButtonUp(0)) {
            if (thisGUITexture.HitTest(UnityEngine.Input.mousePosition)) {
                if (UnityEngine.Mathf.Abs(UnityEngine.Input.mousePosition.x - touchStartX) <= minimumTouchLenghPixels) {
                }
                else {
                    if (touchStartX <= UnityEngine.Input.mousePosition.x) {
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
