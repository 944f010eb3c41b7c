/*
 * Turns touch input into shots from a bow. On enable it subscribes to TouchInputManager's static
 * events. A touch start allows aiming only if it lands on the arrow's collider, and dragging turns
 * the bow and pulls the arrow. On release it spawns an ArrowManager with drag-scaled speed or,
 * when shootsWithStopTime is set, a RingManager whose stop time comes from the power slider. Each
 * spawned object is tracked and destroyed on disable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BowManager : MonoBehaviour
{
    public delegate void Shoot();
    public static event Shoot OnShoot;

    [SerializeField] private GameObject arrowToPull, arrowToShoot, stoppedObjectToShoot;
    [SerializeField] private Vector2 originalPositionOfArrow;
    [SerializeField] private float minArrowHeight = -0.25f, maxArrowHeight = 1.5f;
    [SerializeField] private float minShootSpeed = 10f, maxShootSpeed = 20f;
    [SerializeField] private bool pullsArrow = true;
    [SerializeField] private float bowTurnDamping = 0.2f;
    [Header("Stopped Projectile")]
    [SerializeField] bool shootsWithStopTime = false;
    [SerializeField] float shootSpeed;
    [SerializeField] float maxStopTime;
    [SerializeField] Slider powerSlider;
    [SerializeField] UnityEngine.Events.UnityEvent OnShootUnityEvent;
    [SerializeField] UnityEngine.Events.UnityEvent OnNewArrowReturnUnityEvent;
    [SerializeField] UnityEngine.Events.UnityEvent OnEnableUnityEvent;
    private bool movementEnabled;
    private Collider2D arrowCollider;
    private Transform arrowTransform;
    private Animator anim;


    private List<GameObject> activeSpawns = new List<GameObject>();
    bool canShootStopped = true;

    public void OnNewArrowInvoke()
    {
        OnNewArrowReturnUnityEvent.Invoke();
    }

    private void OnEnable()
    {
        canShootStopped = true;
        
        arrowTransform = arrowToPull.transform;
        arrowCollider = arrowToPull.GetComponent<Collider2D>();
        anim = GetComponent<Animator>();
        arrowTransform.localPosition = originalPositionOfArrow;

        TouchInputManager.OnSingleTouchStart += CheckIfRectContainsPoint;
        TouchInputManager.OnSingleTouchDrag += Move;
        TouchInputManager.OnSingleTouchDragRelease += HandleShot;
        if (stoppedObjectToShoot)
        {
            // These are subscribed after HandleShot, so on release the shot reads the slider value
            // before the slider's animator is paused.
            TouchInputManager.OnSingleTouchStart += StartAnimation;
            TouchInputManager.OnSingleTouchDragRelease += StopAnimation;
        }

        OnEnableUnityEvent.Invoke();

    }

    private void StartAnimation()
    {
        powerSlider.gameObject.GetComponent<Animator>().speed = 1f;
    }

    private void StopAnimation()
    {
        powerSlider.gameObject.GetComponent<Animator>().speed = 0f;
    }

    private void CheckIfRectContainsPoint()
    {
        // A zero radius tests only the exact touch point; a drag must start on the arrow collider
        // to aim, so each touch start decides afresh.
        movementEnabled = false;
        Collider2D[] colliders = Physics2D.OverlapCircleAll(TouchInputManager.CurrentTouchPositionWorldSpace, 0f);
        foreach (Collider2D coll in colliders)
        {
            if (coll == arrowCollider)
            {
                movementEnabled = true;
                break;
            }
        }
    }

    private void Move()
    {
        if (!movementEnabled)
        {
            return;
        }

        // The bow turns only for a mostly downward drag and points against it; Lerp by
        // deltaTime/bowTurnDamping eases the turn, so at damping 0.2 and 60 fps each frame closes
        // about a twelfth of the gap.
        if(TouchInputManager.CurrentDragDirection.y < -0.5f )
        {
            transform.right =  Vector2.Lerp(transform.right, -TouchInputManager.CurrentDragDirection, Time.deltaTime / bowTurnDamping);
        }


        if(!pullsArrow)
        {
            return;
        }

        // The drag's vertical share times its world length moves the arrow from its rest position
        // along its up axis; only the x of that result is kept, and the next two checks clamp it
        // between minArrowHeight and maxArrowHeight.
        arrowTransform.localPosition = new Vector2((originalPositionOfArrow - (Vector2)arrowTransform.up * TouchInputManager.CurrentDragDirection.normalized.y * TouchInputManager.CurrentDragAmountWorldSpace).x, arrowTransform.localPosition.y);
        if (arrowTransform.localPosition.x < minArrowHeight)
        {
            arrowTransform.localPosition = new Vector2(minArrowHeight, arrowTransform.localPosition.y);
        }
        if (arrowTransform.localPosition.x > maxArrowHeight)
        {
            arrowTransform.localPosition = new Vector2(maxArrowHeight,arrowTransform.localPosition.y);
        }
    }

    private void ShootArrow()
    {
        // A release from a touch that did not start on the arrow fires nothing.
        if (!movementEnabled)
        {
            return;
        }

        OnShootUnityEvent.Invoke();

        if (OnShoot != null)
        {
            OnShoot();
        }

        ArrowManager arrow = Instantiate(arrowToShoot, arrowToPull.transform.position, Quaternion.identity).GetComponent<ArrowManager>();
        // Speed is minShootSpeed times the world drag length, clamped: with limits of 10 and 20, a
        // 1.5-unit drag gives 15 and a 3-unit drag gives 20.
        arrow.ShootArrow(arrowToPull.transform.right * Mathf.Clamp(minShootSpeed * TouchInputManager.CurrentDragAmountWorldSpace, minShootSpeed, maxShootSpeed));
        activeSpawns.Add(arrow.gameObject);
        // A new shot needs a new touch start on the arrow.
        DisableMovement();
    }

    private void HandleShot()
    {
        if (shootsWithStopTime)
        {
            ShootWithStopTime();
        }
        else
        {
            ShootArrow();
        }
    }

    public void EnableShootingOfStoppedProjectile()
    {
        canShootStopped = true;
    }

    private void ShootWithStopTime()
    {
        // This path does not check movementEnabled. It allows one shot until
        // EnableShootingOfStoppedProjectile resets the flag, and OnEnable also resets it.
        if(!canShootStopped)
        {
            return;
        }

        // Stop time is the slider's share of maxStopTime: a value of 0.5 with a maximum of 4 gives
        // 2 seconds.
        float stopTime = maxStopTime * powerSlider.value;
        RingManager newRing = Instantiate(stoppedObjectToShoot, transform.position, stoppedObjectToShoot.transform.rotation).GetComponent<RingManager>();
        activeSpawns.Add(newRing.gameObject);
        // The ring flies opposite the drag, at shootSpeed.
        newRing.Shoot(-TouchInputManager.CurrentDragDirection.normalized * shootSpeed, stopTime);
        canShootStopped = false;
        OnShootUnityEvent.Invoke();
    }

    private void DisableMovement()
    {
        movementEnabled = false;
    }

    private void OnDisable()
    {
        TouchInputManager.OnSingleTouchStart -= CheckIfRectContainsPoint;
        TouchInputManager.OnSingleTouchDrag -= Move;
        TouchInputManager.OnSingleTouchDragRelease -= ShootArrow;
        TouchInputManager.OnSingleTouchDragRelease -= HandleShot;
        if (stoppedObjectToShoot)
        {
            TouchInputManager.OnSingleTouchStart -= StartAnimation;
            TouchInputManager.OnSingleTouchDragRelease -= StopAnimation;
        }

        // Every tracked spawn is destroyed and the list cleared, so re-enabling starts with
        // nothing left over.
        foreach (GameObject g in activeSpawns)
        {
            Destroy(g);
        }
        activeSpawns.Clear();
    }
}
