/*
 * Fires a serialized UnityEvent when a key goes down, and lets other components fire it directly
 * or switch on a configured object.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnyKeyEvent : MonoBehaviour
{
    [SerializeField] UnityEvent onKeyPress = null;
    [SerializeField] bool executeOnlyOnce = false;
    bool hasExecuted = false;

    [SerializeField] GameObject objectToActivate = null;

    void Update()
    {
        // With executeOnlyOnce set, hasExecuted blocks every press after the first.
        if (Input.anyKeyDown && !executeOnlyOnce || Input.anyKeyDown && executeOnlyOnce && !hasExecuted)
        {
            hasExecuted = true;
            onKeyPress.Invoke();
        }
    }

    public void Invoke()
    {
        onKeyPress.Invoke();
    }

    public void Activate()
    {
        objectToActivate.SetActive(true);
    }
}
