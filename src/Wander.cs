/*
 * Moves the object in random straight drifts, each with a random direction, per-frame speed and
 * duration, and flips its x scale to face the way it moves. Update starts a new drift whenever
 * none is running; past maxDistanceFromStart, a coroutine lerps the object back to its start
 * position, and drifting pauses until it arrives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Wander : MonoBehaviour
{
    #region variables
    [SerializeField] float minMoveSpeed = 0.1f;
    [SerializeField] float maxMoveSpeed = 1f;

    [SerializeField] float minDirectionDuration = 0.5f;
    [SerializeField] float maxDirectionDuration = 4f;

    Vector2 currentVelocity;

    [SerializeField] float maxDistanceFromStart = 200;
    Vector2 startPosition;

    Coroutine directionCo;
    Coroutine centerReturnCo;

    [SerializeField] bool startFacingRight = true;
    #endregion


    private void Awake()
    {
        startPosition = transform.position;
    }



    private void Update()
    {
        if (centerReturnCo == null)
        {
            if (directionCo == null)
            {
                directionCo = StartCoroutine(ChooseNewVelocity());
            }
            // Velocity is added per frame, not per second, so travel speed depends on frame rate.
            transform.position += (Vector3)currentVelocity;

            if ((((Vector2)transform.position) - startPosition).magnitude > maxDistanceFromStart)
            {
                centerReturnCo = StartCoroutine(ReturnToCenter());
            }
        }
    }

    private void OnDisable()
    {
        StopAllCoroutines();
        // StopAllCoroutines leaves the handles set, so clearing them lets Update start fresh
        // coroutines after re-enabling.
        directionCo = null;
        centerReturnCo = null;
    }

    IEnumerator ChooseNewVelocity()
    {
        currentVelocity = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized * Random.Range(minMoveSpeed, maxMoveSpeed);
        // An x velocity of exactly zero counts as moving left.
        var xScale = currentVelocity.x > 0 ? (startFacingRight ? 1 : -1) : (startFacingRight ? -1 : 1);
        transform.localScale = new Vector2(xScale, transform.localScale.y);
        yield return new WaitForSeconds(Random.Range(minDirectionDuration, maxDirectionDuration));
        directionCo = null;
    }

    IEnumerator ReturnToCenter()
    {
        var directionToCenter = startPosition - ((Vector2)transform.position);
        var xScale = directionToCenter.x > 0 ? (startFacingRight ? 1 : -1) : (startFacingRight ? -1 : 1);
        transform.localScale = new Vector2(xScale, transform.localScale.y);
        Vector2 currentPosition = transform.position;
        float i = 0;
        while (i < 1)
        {
            // Progress grows by the last drift's speed per second, so a speed of 0.5 arrives in
            // two seconds whatever the distance.
            i += Time.deltaTime * currentVelocity.magnitude;
            transform.position = Vector2.Lerp(currentPosition, startPosition, i);
            yield return null;
        }
        centerReturnCo = null;
    }
}
