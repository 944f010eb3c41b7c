/*
 * Destroys the GameObject this component is attached to when DestroyObject is called.
 */
using UnityEngine;

public class DestroySelf : MonoBehaviour
{
    public void DestroyObject()
    {
        Destroy(gameObject);
    }
}
