/*
 * Turns a GUITexture into a clickable button. While its own texture is enabled, a new press on it
 * shows an optional GUI element, can hide the button, and then loads a level or opens a URL. Start
 * caches the texture and can hide the element it reveals, so Start must run before any press is
 * handled.
 */
using UnityEngine;

[System.Serializable]
public class button_general_behavior : MonoBehaviour
{       
    public string levelToLoad;
    public GUITexture guiToShow;
    private GUITexture thisGUITexture;
    private Touch touch;
    public bool hideButtonWhenClicked;
    public bool hideGUIToShowOnLoad;
    public string iOSURLToLoad;
    public string AndroidURLToLoad;


    public virtual void Start ()
    {
        thisGUITexture = guiTexture;
        if (guiToShow)
        {
            if (hideGUIToShowOnLoad)
                guiToShow.enabled = false;
        }
    }

    public virtual void Update ()
    {
    	// A disabled button ignores all input, so hideButtonWhenClicked also blocks repeat clicks.
    	if (thisGUITexture.enabled)
    	{
    		// Any touch takes priority over the mouse, and only the first touch's Began phase
    		// counts, so one press fires one action.
    		if (Input.touchCount > 0)  //touch controls
            {
                touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began)
                {
                    if (thisGUITexture.HitTest(touch.position))
                        DoButtonAction();
                }
            }
            else                        //mouse controls
            {
                if (Input.GetMouseButtonDown(0))
                {
                    if (thisGUITexture.HitTest(Input.mousePosition))
                        DoButtonAction();
                }
            }
    	}
    }
    
    public virtual void DoButtonAction()
    {
        if (guiToShow)
            guiToShow.enabled = true;
        if (hideButtonWhenClicked)
            thisGUITexture.enabled = false;
        // A non-empty levelToLoad wins; otherwise the Android URL is opened.
        if (levelToLoad != string.Empty)
            Application.LoadLevel (levelToLoad);
        else
            Application.OpenURL(AndroidURLToLoad);
    }
    
    public virtual void SetLevelToLoad(string levelName)
    {
    	levelToLoad = levelName;
    }
    

}
