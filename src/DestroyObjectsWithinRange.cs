/*
 * Once armed by EnableDestroyAfterTime after its delay, every frame destroys each collider's
 * object on the chosen layers within detectionRadius of this object, and fires onDestroy once for
 * each collider found.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;


public class DestroyObjectsWithinRange : MonoBehaviour
{
    [SerializeField]
    private LayerMask layerToDetect;

    [SerializeField]
    private float detectionRadius = 0.5f;

    [SerializeField]
    private UnityEvent onDestroy;

    /// <summary>
    /// Stays false until the delay coroutine finishes, so Update does nothing before then; nothing
    /// sets it back to false.
    /// </summary>
    private bool canDestroy = false;

    private void Update()
    {
        if(!canDestroy)
        {
            return;
        }

        Collider2D[] hitObjects = Physics2D.OverlapCircleAll(transform.position, detectionRadius, layerToDetect);

        foreach(Collider2D hit in hitObjects)
        {
            Destroy(hit.gameObject);
            onDestroy.Invoke();
        }
    }

    public void EnableDestroyAfterTime(float startDelay)
    {
        StartCoroutine(EnableDestroyCo(startDelay));
    }

    private IEnumerator EnableDestroyCo(float delay)
    {
        yield return new WaitForSeconds(delay);

        canDestroy = true;
    }



}
