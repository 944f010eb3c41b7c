/*
 * Lets other components or UI callbacks fire a serialized UnityEvent, either immediately or after
 * a delay through a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class InvokeUnityEvent : MonoBehaviour
{
    [SerializeField] UnityEvent unityEvent = null;

    public void InvokeEvent()
    {
        unityEvent.Invoke();
    }

    public void InvokeAfterDelay(float delay)
    {
        StartCoroutine(InvokeCo(delay));
    }

    IEnumerator InvokeCo(float delay)
    {
        // WaitForSeconds counts scaled time, so a zero timeScale holds the invoke back.
        yield return new WaitForSeconds(delay);
        unityEvent.Invoke();
    }
}
