/*
 * Turns a released drag into a right or left swipe UnityEvent. Only releases whose last touch
 * position lies between minYViewPort and maxYViewPort of the viewport height count, and by default
 * that is the lower half.
 */
using UnityEngine;
using UnityEngine.Events;

public class SwipeEvents : MonoBehaviour
{
    [SerializeField] private UnityEvent onRightSwipe, onLeftSwipe;
    [SerializeField] private float minYViewPort;
    [SerializeField] private float maxYViewPort = 0.5f;

    private void OnEnable()
    {
        TouchInputManager.OnSingleTouchDragRelease += HandleSwipe;
    }

    private void OnDisable()
    {
        TouchInputManager.OnSingleTouchDragRelease -= HandleSwipe;
    }

    private void HandleSwipe()
    {
        if(TouchInputManager.CurrentTouchPositionViewportSpace.y > maxYViewPort || TouchInputManager.CurrentTouchPositionViewportSpace.y < minYViewPort)
        {
            return;
        }

        // Only a positive x counts as right, so a purely vertical drag counts as a left swipe.
        if(TouchInputManager.CurrentDragDirection.x > 0)
        {
            InvokeRightSwipe();
        }
        else
        {
            InvokeLeftSwipe();
        }
    }

    private void InvokeRightSwipe()
    {
        onRightSwipe.Invoke();
    }

    private void InvokeLeftSwipe()
    {
        onLeftSwipe.Invoke();
    }

}
