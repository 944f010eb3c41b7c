/*
 * Raises OnDestroy, if it has subscribers, whenever Unity reports this renderer no longer visible
 * to any camera.
 */
using UnityEngine;

public class DestroyOnBecameInvisible : MonoBehaviour
{
    public delegate void Destroy();
    public event Destroy OnDestroy;

    public void OnBecameInvisible()
    {
        if (OnDestroy != null)
        {
            OnDestroy();
        }
    }
}
