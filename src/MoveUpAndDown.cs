using UnityEngine;

/// <summary>
/// Bobs vertically with an amplitude and speed picked at random, so instances stay out of step.
/// </summary>
public class MoveUpAndDown : MonoBehaviour {
    private float distanceMagnitude;
    [SerializeField] private float minDistanceMagnitude = 0.05f;
    [SerializeField] private float maxDistanceMagnitude = 0.15f;

    private float moveSpeed;
    [SerializeField] private float minMoveSpeed = 0.5f;
    [SerializeField] private float maxMoveSpeed = 1f;

    private void Awake() {
        distanceMagnitude = Random.Range(minDistanceMagnitude, maxDistanceMagnitude);
        moveSpeed = Random.Range(minMoveSpeed, maxMoveSpeed);
    }

    private void Update() {
        // This adds the sine term to the position each frame instead of setting it from a base
        // height. The motion therefore depends on frame rate, and drift can build up.
        transform.position += Vector3.up * distanceMagnitude * Mathf.Sin(Time.time * moveSpeed);
    }
}
