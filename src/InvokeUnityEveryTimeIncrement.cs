/*
 * Fires a serialized UnityEvent each time more than timeIncrement seconds have passed since
 * enabling or the last firing; Invoke fires it on demand.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class InvokeUnityEveryTimeIncrement : MonoBehaviour
{
    [SerializeField] UnityEvent unityEvent = null;
    [SerializeField] float timeIncrement = 1;
    Coroutine waitCo = null;

    float startTime;


    public void Invoke()
    {
        unityEvent.Invoke();
    }

    private void OnEnable()
    {
        startTime = Time.time;
    }

    void Update()
    {
        if (Time.time - startTime > timeIncrement)
        {
            // Resetting to now, not startTime plus timeIncrement, makes each frame's overshoot
            // delay later firings.
            startTime = Time.time;
            unityEvent.Invoke();
        }
    }

    IEnumerator WaitAndInvoke()
    {
        yield return new WaitForSeconds(timeIncrement);
        unityEvent.Invoke();
        waitCo = null;
    }
}
