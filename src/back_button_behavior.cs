/*
 * Returns to the main menu screen when this object's own GUITexture is pressed by a new first
 * touch or a left mouse click; touch input takes precedence over the mouse.
 */
using System;
using UnityEngine;
[Serializable]
public class back_button_behavior : MonoBehaviour
{
    public TitleMenuOnScreenGUIBehavior menuControllerScript;
    private Touch touch;
    public virtual void Update()
    {
        if (Input.touchCount > 0) {
            touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began) {
                if (this.guiTexture.HitTest(touch.position)) {
                    menuControllerScript.GoToMainScreen();
                }
            }
        }
        else if (Input.GetMouseButtonDown(0)) {
            if (this.guiTexture.HitTest(Input.mousePosition)) {
                menuControllerScript.GoToMainScreen();
            }
        }
    }
}
