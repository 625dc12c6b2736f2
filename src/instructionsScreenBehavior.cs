using System;
[Serializable]
public class instructionsScreenBehavior : UnityEngine.MonoBehaviour
{
    public UnityEngine.GUITexture playButtonGUI;
    public TitleMenuOnScreenGUIBehavior titleMenuScript;
    private UnityEngine.Touch touch;
    public virtual void Update()
    {
        // While the play button is hidden, taps on its area are ignored, so a hidden button cannot
        // start the game.
        if (playButtonGUI.enabled) {
            if (UnityEngine.Input.touchCount > 0) {
                touch = UnityEngine.Input.GetTouch(0);
                if (touch.phase == UnityEngine.TouchPhase.Began) {
                    if (playButtonGUI.HitTest(touch.position)) {
                        titleMenuScript.StartGame();
                    }
                }
            }
            else if (UnityEngine.Input.GetMouseButtonDown(0)) {
                if (playButtonGUI.HitTest(UnityEngine.Input.mousePosition)) {
                    titleMenuScript.StartGame();
                }
            }
        }
    }
}
