using System;
[Serializable]
public class aboutScreenBehavior : UnityEngine.MonoBehaviour
{
    public UnityEngine.GUITexture instructionsButtonGUI;
    private UnityEngine.Touch touch;
    public TitleMenuOnScreenGUIBehavior titleScreenControllerScript;
    /// <summary>
    /// Routes to the instructions screen when its button is hit by a new touch or, with no touches,
    /// a left click.
    /// </summary>
    public virtual void Update()
    {
        // Only the first touch is checked, and mouse input is read only while no finger is down.
        if (UnityEngine.Input.touchCount > 0) {
            touch = UnityEngine.Input.GetTouch(0);
            if (touch.phase == UnityEngine.TouchPhase.Began) {
                if (instructionsButtonGUI.HitTest(touch.position)) {
                    titleScreenControllerScript.GoToInstructionsFromAboutScreen();
                }
            }
        }
        else if (UnityEngine.Input.GetMouseButtonDown(0)) {
            if (instructionsButtonGUI.HitTest(UnityEngine.Input.mousePosition)) {
                titleScreenControllerScript.GoToInstructionsFromAboutScreen();
            }
        }
    }
}
