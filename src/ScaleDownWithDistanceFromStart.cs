/*
 * Shrinks the object as it moves from where it was enabled: scale is the starting scale divided by
 * one plus distance times scaleSpeed, so distance 1 at speed 1 halves it.
 */
using UnityEngine;

public class ScaleDownWithDistanceFromStart : MonoBehaviour
{
    private Vector2 startingPosition;
    private Vector2 startingScale;

    [SerializeField]
    private float scaleSpeed = 1;

    void OnEnable()
    {
        startingPosition = transform.position;
        startingScale = transform.localScale;
    }
    // Update is called once per frame
    void Update()
    {
        transform.localScale = startingScale /  (1 + (((Vector2)transform.position - startingPosition) * scaleSpeed).magnitude);
    }
}
