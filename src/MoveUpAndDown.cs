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
        // Adds this frame's change of the sine, so the object bobs by distanceMagnitude about its
        // start height whatever the frame rate.
        transform.position += Vector3.up * distanceMagnitude *
            (Mathf.Sin(Time.time * moveSpeed) - Mathf.Sin((Time.time - Time.deltaTime) * moveSpeed));
    }
}
