/*
 * Sends the player from the about screen to the instructions when the instructions button is
 * pressed, either by a new first touch or by a left mouse click.
 */
using System;
using UnityEngine;
[Serializable]
public class aboutScreenBehavior : MonoBehaviour
{
    public GUITexture instructionsButtonGUI;
    private Touch touch;
    public TitleMenuOnScreenGUIBehavior titleScreenControllerScript;
    public virtual void Update()
    {
        // Touch input takes priority: the mouse is checked only on frames with no active touches.
        if (Input.touchCount > 0) {
            touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began) {
                if (instructionsButtonGUI.HitTest(touch.position)) {
                    titleScreenControllerScript.GoToInstructionsFromAboutScreen();
                }
            }
        }
        else if (Input.GetMouseButtonDown(0)) {
            if (instructionsButtonGUI.HitTest(Input.mousePosition)) {
                titleScreenControllerScript.GoToInstructionsFromAboutScreen();
            }
        }
    }
}
