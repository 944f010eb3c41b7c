/*
 * Polls Unity touch input each frame and republishes it as static events and properties. Other
 * scripts read the properties inside their handlers, so each property is set before its event
 * fires. One touch reports a start, a drag once the finger passes minDragDistance pixels, and a
 * release only if a drag began. Two touches track a pinch midpoint and a zoom ratio against the
 * starting finger distance, and OnDoubleTouchRelease fires once every finger has lifted.
 */
using UnityEngine;
using UnityEngine.Events;

public class TouchInputManager : MonoBehaviour
{
    public delegate void Touch();
    public static event Touch OnSingleTouchStart;
    public static event Touch OnSingleTouchDrag;
    public static event Touch OnSingleTouchDragRelease;
    public static event Touch OnDoubleTouchStart;
    public static event Touch OnDoubleTouchRelease;
    public static float CurrentZoomAmount { get; private set; }
    public static Vector2 CurrentZoomMidPosition { get; private set; }
    public static Vector2 CurrentDragDirection { get; private set; }
    public static float CurrentDragAmountWorldSpace { get; private set; }
    public static Vector2 CurrentTouchPositionWorldSpace { get; private set; }
    public static Vector2 CurrentTouchPositionViewportSpace { get; private set; }
    public static float SingleTouchDragAmount { get; private set; }

    #region Pinch Zoom
    [Header("Pinch Zoom")]
    [Tooltip("Sensitivity of the zoom scaling. A value of 1 means that a scale will be doubled when the initial distance between two fingers is doubled")]
    [SerializeField] float zoomSensitivity = 1.0f;

    private float originalPinchDistance;
    private bool isPinching;
    #endregion

    #region Single Touch Drag
    [Header("Single Touch Drag")]
    [SerializeField] private float minDragDistance = 50.0f;
    private Vector2 originalSingleTouchPosition;
    private bool isDragging;
    #endregion

    void Update()
    {
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == UnityEngine.TouchPhase.Began)
            {
                originalSingleTouchPosition = Input.GetTouch(0).position;

                CurrentTouchPositionWorldSpace = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                CurrentTouchPositionViewportSpace = Camera.main.ScreenToViewportPoint(Input.GetTouch(0).position);

                if (OnSingleTouchStart != null)
                {
                    OnSingleTouchStart();
                }
            }
            else if (Input.GetTouch(0).phase == UnityEngine.TouchPhase.Moved || Input.GetTouch(0).phase == UnityEngine.TouchPhase.Stationary)
            {
                // Stationary frames count too, so once the finger is past the threshold
                // OnSingleTouchDrag keeps firing while it rests.
                CurrentTouchPositionWorldSpace = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                CurrentTouchPositionViewportSpace = Camera.main.ScreenToViewportPoint(Input.GetTouch(0).position);

                // Drag length in world units from the start point. It updates before the pixel
                // threshold is passed, so it can be nonzero while no drag event has fired.
                CurrentDragAmountWorldSpace = (CurrentTouchPositionWorldSpace - (Vector2)Camera.main.ScreenToWorldPoint(originalSingleTouchPosition)).magnitude;

                // With minDragDistance at 50, a finger 30 px across and 40 px down is exactly 50
                // away and does not yet count as a drag.
                if ((Input.GetTouch(0).position - originalSingleTouchPosition).magnitude > minDragDistance)
                {
                    isDragging = true;
                    // This is a screen-space unit vector, so a downward drag has a negative y
                    // between -1 and 0.
                    CurrentDragDirection = (Input.GetTouch(0).position - originalSingleTouchPosition).normalized;
                    if (OnSingleTouchDrag != null)
                    {
                        OnSingleTouchDrag();
                    }
                }
            }
            else if (Input.GetTouch(0).phase == UnityEngine.TouchPhase.Ended)
            {
                // Release fires only once a drag has begun.
                if (isDragging)
                {
                    isDragging = false;
                    if (OnSingleTouchDragRelease != null)
                    {
                        OnSingleTouchDragRelease();
                    }
                }
            }
            else if (Input.GetTouch(0).phase == UnityEngine.TouchPhase.Canceled)
            {
                // A cancelled touch raises no release and leaves no drag behind for the next touch.
                isDragging = false;
            }
        }
        //Pinch and zoom are detected from same list of touches
        if (Input.touchCount == 2)
        {
            if (!isPinching)
            {
                isPinching = true;

                // The midpoint of the two fingers is the first position plus half the gap to the
                // second.
                CurrentZoomMidPosition = Input.GetTouch(0).position + (Input.GetTouch(1).position - Input.GetTouch(0).position) / 2.0f;
                if (OnDoubleTouchStart != null)
                {
                    OnDoubleTouchStart();
                } 

                originalPinchDistance = (Input.GetTouch(0).position - Input.GetTouch(1).position).magnitude;
                // The zoom ratio restarts at 1 for each new pinch.
                CurrentZoomAmount = 1.0f;
            }
            else
            {
                // Current finger distance over the starting one: fingers 200 px apart at the start
                // and 300 px now give 1.5.
                CurrentZoomAmount = ((Input.GetTouch(0).position - Input.GetTouch(1).position).magnitude / originalPinchDistance);
                CurrentZoomMidPosition = Input.GetTouch(0).position + (Input.GetTouch(1).position - Input.GetTouch(0).position) / 2.0f;
            }
        }

        //No touches currently being detected
        if (Input.touchCount == 0)
        {
            // Pinching ends only when no fingers remain. Lifting one of two fingers keeps
            // isPinching set while the one-touch branch handles the remaining finger.
            if (isPinching)
            {
                isPinching = false;


                if (OnDoubleTouchRelease != null)
                {
                    OnDoubleTouchRelease();
                }
            }
        }


    }


}
