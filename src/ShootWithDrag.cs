/*
 * Spawns objectToShoot at this position each time a dragged touch is released while shooting is
 * allowed, sends it along the drag direction at moveSpeed for a time set by the drag length, and
 * records each spawn so that disabling destroys all of them.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

public class ShootWithDrag : MonoBehaviour
{
    [SerializeField]
    private GameObject objectToShoot;

    [SerializeField]
    private float moveSpeed;

    [SerializeField]
    [Tooltip("The maximum drag amount allowed, will be used to determine the stop time of the rigidbody after being shot." +
        "The bigger the drag amount, the farther the object will go.")]
    private float maxDragAmount = 2;

    [SerializeField]
    [Tooltip("Mimimum amount of time the rigidbody is allowed to move for")]
    private float minMoveTime = 0.2f;

    [SerializeField]
    [Tooltip("Maximum amount of time the rigidbody is allowed to move for")]
    private float maxMoveTime = 3;

    public UnityEvent onShootUnityEvent;
    public UnityEvent onEnableUnityEvent;

    /// <summary>
    /// Holds every ring spawned since the last disable; rings that destroy themselves stay listed
    /// until OnDisable clears the list.
    /// </summary>
    private List<GameObject> activeSpawns = new List<GameObject>();

    private bool canShoot = true;

    public void InvokeOnShoot()
    {
        onShootUnityEvent.Invoke();
    }

    public void EnableShooting()
    {
        canShoot = true;
    }

    public void DisableShooting()
    {
        canShoot = false;
    }

    void OnEnable()
    {

        TouchInputManager.OnSingleTouchDragRelease += Shoot;
        
        // Re-enabling always allows shooting again, undoing any earlier DisableShooting.
        canShoot = true;

        onEnableUnityEvent.Invoke();
    }

    private void Shoot()
    {
        if(!canShoot)
        {
            return;
        }

        // Longer drags fly longer: drag 1 over maxDragAmount 2 gives 0.5s, drag 10 gives 5 clamped
        // to 3, and drag 0.1 gives 0.05 raised to 0.2.
        float stopTime = Mathf.Clamp(TouchInputManager.CurrentDragAmountWorldSpace / maxDragAmount, minMoveTime, maxMoveTime);

        GameObject current = Instantiate(objectToShoot, transform.position, objectToShoot.transform.rotation);

        // objectToShoot must carry a RingManager; its Awake has already fetched the Rigidbody2D
        // that Shoot sets.
        RingManager rm = current.GetComponent<RingManager>();

        activeSpawns.Add(rm.gameObject);

        rm.Shoot(TouchInputManager.CurrentDragDirection.normalized * moveSpeed, stopTime);

        onShootUnityEvent.Invoke();

        
    }

    void OnDisable()
    {
        // Unsubscribing before destroying the spawns means no release during teardown spawns a new
        // ring.
        TouchInputManager.OnSingleTouchDragRelease -= Shoot;

        foreach (GameObject spawn in activeSpawns)
        {
            Destroy(spawn);
        }

        activeSpawns.Clear();
    }

}
