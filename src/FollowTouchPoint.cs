/*
 * Every single-touch start activates objectToActivate and fires onFirstTouch, and each frame that
 * object, while active, is moved to the current touch point in world space.
 */
using UnityEngine;

public class FollowTouchPoint : MonoBehaviour
{
    [SerializeField]
    private GameObject objectToActivate;

    [SerializeField]
    private UnityEngine.Events.UnityEvent onFirstTouch;

    /// <summary>
    /// Paired with the removal in OnDisable, so a disabled component gets no touch callbacks.
    /// </summary>
    void OnEnable()
    {
        TouchInputManager.OnSingleTouchStart += ActivateObject;
    }

    // Update is called once per frame
    void Update()
    {

        if(objectToActivate.activeInHierarchy)
        {
            objectToActivate.transform.position = TouchInputManager.CurrentTouchPositionWorldSpace;
        }
    }

    void ActivateObject()
    {
        objectToActivate.SetActive(true);
        onFirstTouch.Invoke();
    }

    void OnDisable()
    {
        TouchInputManager.OnSingleTouchStart -= ActivateObject;
    }
}
