/*
 * Starts the game from the instructions screen when the play button is pressed, checking a new
 * first touch first and the mouse only when there are no touches.
 */
using System;
using UnityEngine;
[Serializable]
public class instructionsScreenBehavior : MonoBehaviour
{
    public GUITexture playButtonGUI;
    public TitleMenuOnScreenGUIBehavior titleMenuScript;
    private Touch touch;
    public virtual void Update()
    {
        // Presses are ignored entirely while the play button is disabled.
        if (playButtonGUI.enabled) {
            if (Input.touchCount > 0) {
                touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began) {
                    if (playButtonGUI.HitTest(touch.position)) {
                        titleMenuScript.StartGame();
                    }
                }
            }
            else if (Input.GetMouseButtonDown(0)) {
                if (playButtonGUI.HitTest(Input.mousePosition)) {
                    titleMenuScript.StartGame();
                }
            }
        }
    }
}
