using UnityEngine;

[System.Serializable]
public class SwipeSurface : MonoBehaviour
{
    public GUITexture guiSurface;
    public Transform transformToMove;
    public Vector3[] positions;
    public bool swipeHorizontal = true;
    private Touch touch;
    private float touchStartX;
    /// <summary>
    /// Compared against |pixels| / Screen.width, so .25 means a drag of a quarter of the screen
    /// width commits to the next position.
    /// </summary>
    public float minimumSwipeLengthPercent = .25f;    //when the percentage of the swipe reaches this level, it will go all the way
    /// <summary>
    /// With .4, a drag across the whole screen width moves the transform 40% of the way toward the
    /// neighbouring position.
    /// </summary>
    public float fullScreenSwipeMovesTransformHowMuchPercent = .4f;
    public float swipeTimeLength = .2f;
    private float startTime;
    private bool isSwiping;
    private bool isAnimating;
    private int currentIndex;
    private Vector3 targetPosition;
    private int targetIndex;
    private bool isEnabled;
    public GameObject GameObjectToNotifyOfSwipe;    
    
    private Vector3 position1;
    private Vector3 position2;

    public virtual void Awake()
    {
        isAnimating = false;
        isSwiping = false;
        // Extrapolation in GetPositionByIndex reads positions[1] and positions[Length - 2], so
        // fewer than two entries cannot be handled.
        if (positions.Length < 2)
        {
            Debug.Log("There need to be at least two positions for the transform! Removing Swipe Script.");
            Destroy(this);
            return;
        }
        SetIndex(0);
        isEnabled = true;
    }

    public virtual void Update()
    {
        //animating
        if (isAnimating)
        {
            // The lerp factor grows from 0 to 1 over swipeTimeLength, but it starts from the
            // already moved position each frame, so the motion eases out rather than being linear.
            transformToMove.localPosition = Vector3.Lerp (transformToMove.localPosition, targetPosition, (Time.time - startTime) / swipeTimeLength);    //move toward the target position by a percent amount depending on the time
            //clean up if the animation is complete
            if (Time.time - startTime > swipeTimeLength)
            {
                isAnimating = false;
                transformToMove.localPosition = positions[targetIndex];
                currentIndex = targetIndex;
                //send the message back to whoever told us to (if anybody told us to)
                if (GameObjectToNotifyOfSwipe)
                    GameObjectToNotifyOfSwipe.SendMessage("ProcessSwipe", currentIndex, SendMessageOptions.DontRequireReceiver);
            }
        }

        //else detect touch
        else if (isEnabled)
        {
            // With any touch active the mouse branch is skipped, so touch and mouse never drive
            // the same swipe.
            if (Input.touchCount > 0)  //touch controls
            {
                touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began) //settings to activate certain stuffs.
                {
                    if (guiSurface.HitTest(touch.position))      //if the swipe starts on the guitexture
                    {
                        isSwiping = true;
                        touchStartX = touch.position.x;
                    }    
                }
                if (touch.phase == TouchPhase.Moved && isSwiping)
                {
                    // A drag reaching the screen edge ends the swipe there, as if the finger had
                    // been lifted.
                    if (touch.position.x > 0 && touch.position.x < Screen.width)         //not off the screen
                        SetTransformPositionByPixels (touch.position.x - touchStartX);
                    else
                    {
                        isSwiping = false;
                        ProcessFinishedSwipe (touch.position.x - touchStartX);
                    }
                }
                if (touch.phase == TouchPhase.Ended && isSwiping)
                {
                    isSwiping = false;
                    ProcessFinishedSwipe(touch.position.x - touchStartX);            
                }
            }
            else                                       //mouse controls
            {
                if (Input.GetMouseButtonDown(0))         //setting the swipe to start
                {
                    if (guiSurface.HitTest(Input.mousePosition))
                    {
                        isSwiping = true;
                        touchStartX = Input.mousePosition.x;
                    }
                }
                else if (Input.GetMouseButtonUp(0) && isSwiping)         //mouse button up while still swiping
                {
                    isSwiping = false;
                    ProcessFinishedSwipe(Input.mousePosition.x - touchStartX);               
                }
                else if (isSwiping)                                          //mouse button still being held and the swipe should be moving
                {
                    if (Input.mousePosition.x > 0 && Input.mousePosition.x < Screen.width)      //not off the screen
                    {
                        SetTransformPositionByPixels(Input.mousePosition.x - touchStartX);
                    }
                    else                                                        //off the screen
                    {
                        isSwiping = false;
                        ProcessFinishedSwipe(Input.mousePosition.x - touchStartX);
                    }
                }
            }
        }
    }

    /// <summary>
    /// No bounds check here; newIndex must be within 0 to positions.Length - 1.
    /// </summary>
    public virtual void SetIndex(int newIndex)
    {
        currentIndex = newIndex;
        transformToMove.localPosition = positions[currentIndex];
    }

    public virtual void SetTransformPositionByPixels(float pixelDistance)
    {
        //store the current and potential positions
        if (pixelDistance > 0)      //movement to the left
        {
            position1 = GetPositionByIndex(currentIndex);
            position2 = GetPositionByIndex(currentIndex + 1);
        }
        else                    //movement to the right
        {
            position1 = GetPositionByIndex(currentIndex);
            position2 = GetPositionByIndex(currentIndex - 1);
        }
        // Direction is already encoded in the choice of position2, so only the magnitude scales
        // the step.
        pixelDistance = Mathf.Abs(pixelDistance);
        //set transformToMove
        transformToMove.localPosition = position1 + pixelDistance/Screen.width * fullScreenSwipeMovesTransformHowMuchPercent * (position2 - position1);
    }

    /// <summary>
    /// Indices past either end are extrapolated from the last or first spacing, letting a drag
    /// overshoot the ends. For positions (0,0,0),(10,0,0), index -1 gives (-10,0,0) and index 2
    /// gives (20,0,0).
    /// </summary>
    public virtual Vector3 GetPositionByIndex(int theIndex)
    {
        if (theIndex >= 0 && theIndex <= positions.Length - 1)
            return positions[theIndex];
        else if (theIndex >= 0)
            return positions[positions.Length - 1] + (theIndex - (positions.Length - 1)) * (positions[positions.Length - 1] - positions[positions.Length - 2]);      //calculates an extension beyond the last one
        else
            return positions[0] + (theIndex) * (positions[1] - positions[0]);       //calculates an extension before the first one
    }

    /// <summary>
    /// targetIndex always stays inside the array, so a swipe past either end bounces back to the
    /// end position.
    /// </summary>
    public virtual void ProcessFinishedSwipe(float pixelDistance)
    {
        //if the amount swiped exceeds the percentage
        //  then set the target index properly
        //else set the target index to the current index (which will move the thing back in place)
        if (Mathf.Abs(pixelDistance) / Screen.width >= minimumSwipeLengthPercent)
        {
            if (pixelDistance > 0)      //movement to the left
            {
                if (currentIndex < positions.Length - 1)
                    targetIndex = currentIndex + 1;
                else
                    targetIndex = currentIndex;
            }
            else                        //movement to the right
            {
                if (currentIndex > 0)
                    targetIndex = currentIndex - 1;
                else
                    targetIndex = currentIndex;
            }
        }
        else                            //the swipe wasn't far enough
            targetIndex = currentIndex;
        isAnimating = true;
        startTime = Time.time;
        targetPosition = positions[targetIndex];
    }

    public virtual void Enable()
    {
        isEnabled = true;
    }

    public virtual void Disable()
    {
        isEnabled = false;
    }
}
