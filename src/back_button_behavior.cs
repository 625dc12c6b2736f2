using System;
[Serializable]
public class back_button_behavior : UnityEngine.MonoBehaviour
{
    public TitleMenuOnScreenGUIBehavior menuControllerScript;
    private UnityEngine.Touch touch;
    /// <summary>
    /// Returns to the main screen when this object's own GUITexture is hit by a new touch or, with
    /// no touches, a left click.
    /// </summary>
    public virtual void Update()
    {
        if (UnityEngine.Input.touchCount > 0) {
            touch = UnityEngine.Input.GetTouch(0);
            if (touch.phase == UnityEngine.TouchPhase.Began) {
                if (this.guiTexture.HitTest(touch.position)) {
                    menuControllerScript.GoToMainScreen();
                }
            }
        }
        else if (UnityEngine.Input.GetMouseButtonDown(0)) {
            if (this.guiTexture.HitTest(UnityEngine.Input.mousePosition)) {
                menuControllerScript.GoToMainScreen();
            }
        }
    }
}
