/*
 * A shot ring. ShootWithDrag gives it a velocity, and after stopTime the Stop coroutine halts it
 * and finds the nearest collider on the target layers. Within the hit threshold it caches that
 * target's renderer, rotator and Target, glides onto it, then scores through the game manager and
 * destroys itself; within the ricochet threshold it is shot again away from the target. A ring
 * left still with no hit later expires through DestroyAfterTime.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.Events;

public class RingManager : MonoBehaviour
{
    /// <summary>
    /// Found with FindObjectOfType in OnEnable, so a LimitedShotGameManager must exist when the
    /// ring is enabled.
    /// </summary>
    private LimitedShotGameManager gameManager;

    [SerializeField]
    private LayerMask layerToDetect;

    [SerializeField]
    private float detectionRadius = 2;

    /// <summary>
    /// Checked before the ricochet threshold on the nearest target's distance: with the defaults
    /// 0.2 and 0.5, a target at 0.1 is a hit, at 0.3 a ricochet, and at 0.7 neither, so the ring
    /// stays still and expires.
    /// </summary>
    [SerializeField]
    private float distanceThresholdForHit = 0.2f;

    [SerializeField]
    private float distanceThresholdForRicochet = 0.5f;

    [SerializeField]
    private float ricochetMoveTime = 0.75f;

    [SerializeField]
    private float ricochetMoveSpeed = 5;

    [SerializeField]
    private int targetSortOrder = 1;

    [SerializeField]
    private float lifeSpan = 3;

    [SerializeField]
    [Tooltip("Time.delta multiplier when lerping to target position once distance threshold has been reached")]
    private float targetLerpSpeed = 2;

    [SerializeField]
    private UnityEvent OnHitUnityEvent;

    [SerializeField]
    private UnityEvent OnRightRicochetUnityEvent;

    [SerializeField]
    private UnityEvent OnLeftRicochetUnityEvent;

    private Rigidbody2D rigidB;
    private SpriteRenderer targetSpriteRen;
    /// <summary>
    /// Cached only on a hit; they stay null otherwise, and ActivateTarget skips whichever are null.
    /// </summary>
    private RotateToFaceUIRect targetRotate;
    private Target targetHit;

    /// <summary>
    /// Set as soon as the glide starts, which keeps Update from starting an expiry while the ring
    /// moves onto the target.
    /// </summary>
    private bool hasHitTarget = false;
    /// <summary>
    /// Guards Update so a still ring starts only one expiry coroutine.
    /// </summary>
    private bool isExpiring = false;

    public void Shoot(Vector2 velocity, float stopTime)
    {
        rigidB.velocity = velocity;
        // Each call starts its own stop timer; a ricochet calls Shoot again, so the ring halts
        // after ricochetMoveTime and runs detection again.
        StartCoroutine(Stop(stopTime));
    }

    public void SetTargetSortOrder()
    {
        if (targetSpriteRen)
        {
            targetSpriteRen.sortingOrder = targetSortOrder;
        }
    }

    public void ActivateTarget()
    {
        if (targetRotate)
        {
            targetRotate.Activate();
        }

        if (targetHit)
        {
            // Points go to the found manager, while coins go both to CoinManager and to the gold
            // tally of MiniGameManager's current shot game.
            gameManager.AddPoints(targetHit.PointValue);

            CoinManager.Instance.AddCoins(targetHit.CoinValue);

            MiniGameManager.Instance.currentShotMiniGame.currentGold += targetHit.CoinValue;
        }

        // The shot is marked as a hit last, before the ring destroys itself; the cycle coroutine
        // runs on the game manager, so it outlives this ring.
        gameManager.FillSlider();
        gameManager.ResetRenderSortOrders();
        gameManager.ScaleTargetsDown();

        gameManager.MarkShotImage(true);

        Destroy(gameObject);
    }


    void Awake()
    {
        rigidB = GetComponent<Rigidbody2D>();
    }

    void OnEnable()
    {
        // OnEnable runs inside Instantiate, before ShootWithDrag calls Shoot, so the manager and
        // flags are ready for the first Update.
        gameManager = FindObjectOfType<LimitedShotGameManager>();
        hasHitTarget = false;
        isExpiring = false;
    }

    // Update is called once per frame
    void Update()
    {
        // A ring that sits still and unhit starts one expiry, which scales targets and marks the
        // shot after 1s.
        if (rigidB.velocity == Vector2.zero && !hasHitTarget && !isExpiring)
        {
            isExpiring = true;
            StartCoroutine(DestroyAfterTime(1));
        }
    }

    //Stops physics based move
    private IEnumerator Stop(float stopTime)
    {
        yield return new WaitForSeconds(stopTime);
        rigidB.velocity = Vector2.zero;

        DetectTargets();
    }

    //Detects target and snaps to it
    private void DetectTargets()
    {
        Collider2D[] targets = Physics2D.OverlapCircleAll(transform.position, detectionRadius, layerToDetect);

        if (targets.Length > 0)
        {
            // Linear scan for the nearest collider starting from the first; on equal distances the
            // earlier one is kept.
            Collider2D closest = targets[0];
            float distance = (closest.transform.position - transform.position).magnitude;

            foreach (Collider2D target in targets)
            {

                if ((target.transform.position - transform.position).magnitude < distance)
                {
                    closest = target;
                    distance = (closest.transform.position - transform.position).magnitude;
                }

            }

            if ((closest.transform.position - transform.position).magnitude < distanceThresholdForHit)
            {
                OnHitUnityEvent.Invoke();

                if (closest.GetComponent<SpriteRenderer>())
                {
                    targetSpriteRen = closest.GetComponent<SpriteRenderer>();
                }

                // The collider's transform must have a parent; the rotator is searched among that
                // parent's children, so it may sit on a sibling object.
                if (closest.transform.parent.GetComponentInChildren<RotateToFaceUIRect>())
                {
                    targetRotate = closest.transform.parent.GetComponentInChildren<RotateToFaceUIRect>();
                }

                if (closest.GetComponent<Target>())
                {
                    targetHit = closest.GetComponent<Target>();
                }

                StartCoroutine(LerpToTarget(closest.transform));


            }
            else if ((closest.transform.position - transform.position).magnitude < distanceThresholdForRicochet)
            {

                // A target to the left of the ring fires the right-ricochet event, matching the
                // ring bouncing to the right.
                if ((closest.transform.position - transform.position).x < 0)
                {
                    OnRightRicochetUnityEvent.Invoke();
                }
                else
                {
                    OnLeftRicochetUnityEvent.Invoke();
                }

                // Direction runs from target to ring, so the bounce points away: target at (0,0),
                // ring at (0.3,0.4) gives (0.6,0.8), times speed 5 is (3,4).
                Shoot((transform.position - closest.transform.position).normalized * ricochetMoveSpeed, ricochetMoveTime);

            }
        }
    }

    private IEnumerator LerpToTarget(Transform target)
    {
        hasHitTarget = true;

        // Each frame covers a fraction Time.deltaTime * targetLerpSpeed of the remaining gap, e.g.
        // 0.016 * 2 moves 3.2%; the loop ends once Unity's approximate Vector3 equality holds.
        while (transform.position != target.position)
        {
            transform.position = Vector2.Lerp(transform.position, target.position, Time.deltaTime * targetLerpSpeed);
            yield return null;
        }

        ActivateTarget();
    }

    private IEnumerator DestroyAfterTime(float delay)
    {
        yield return new WaitForSeconds(delay);

        // The expiry marks the shot with hasHitTarget, which is false on this path, so a still
        // ring counts as a miss.
        gameManager.ScaleTargetsDown();

        gameManager.MarkShotImage(hasHitTarget);

        if (gameObject)
        {
            Destroy(gameObject);
        }

    }

}
