/*
 * Controls one fired arrow. ShootArrow sets its velocity and starts a lifespan timer, and a target
 * then stops the arrow either after a speed-based delay through DisableAfterTime or at once
 * through DisableImmidiately. Both stop paths raise OnHit and OnShotEnd, reparent the arrow, mark
 * the shot image as a hit, show the sunk sprite and set hasHit. EndShot runs when the lifespan
 * runs out or a child DestroyOnBecameInvisible fires; unless hasHit is set, it reports a miss and
 * destroys the arrow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArrowManager : MonoBehaviour
{
    public delegate void Hit(Collider2D arrowHead);
    public delegate void Shot();
    public event Hit OnHit;
    public event Shot OnShotEnd;

    [SerializeField] private Sprite sunkSprite;
    [Tooltip("Arrow will be destroyed after this multiple is multiplied by speed, in seconds")]
    [SerializeField] private float lifeSpanMultiple = 0.2f;
    private LimitedShotGameManager gameManager;
    private Rigidbody2D rigidB;
    private Collider2D coll;
    private ScaleDownWithDistanceFromStart scaleDown;
    private RotateOverTime rotation;
    private SpriteRenderer spriteRenderer;
    private bool hasHit;


    public void DisableAfterTime(float referenceSpeed, Transform newParent)
    {
        // Faster arrows fly on longer before stopping: a speed of 20 against a reference speed of
        // 10 waits 2 seconds.
        float delay = rigidB.velocity.magnitude / referenceSpeed;
        StartCoroutine(Stop(delay, newParent));
    }

    public void DisableImmidiately(Transform newParent)
    {
        if (OnHit != null)
        {
            OnHit(coll);
        }

        if (OnShotEnd != null)
        {
            OnShotEnd();
        }

        rigidB.simulated = false;
        scaleDown.enabled = false;
        rotation.enabled = false;
        // SetParent keeps the world transform, so the local scale is saved and written back to
        // give the same local size under the new parent.
        Vector2 originaScale = transform.localScale;
        transform.SetParent(newParent);
        transform.localScale = originaScale;

        gameManager.MarkShotImage(true);
        hasHit = true;
        spriteRenderer.sprite = sunkSprite;
        // Cancels the lifespan timer and any pending delayed stop.
        StopAllCoroutines();

    }

    public void ShootArrow(Vector2 velocity)
    {
        rigidB.velocity = velocity;
        transform.right = velocity;
        // Lifespan is speed times lifeSpanMultiple, capped at 2 seconds: a speed of 15 with 0.2
        // gives 3, which is clamped to 2.
        StartCoroutine(DestroyAfterTime(Mathf.Clamp(lifeSpanMultiple * rigidB.velocity.magnitude, 0f, 2.0f)));
    }

    private void Awake()
    {
        rigidB = GetComponent<Rigidbody2D>();
        coll = GetComponentInChildren<Collider2D>();
        scaleDown = GetComponent<ScaleDownWithDistanceFromStart>();
        rotation = GetComponent<RotateOverTime>();
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();

    }
    private void OnEnable()
    {
        if (GetComponentInChildren<DestroyOnBecameInvisible>())
        {
            GetComponentInChildren<DestroyOnBecameInvisible>().OnDestroy += EndShot;
        }

        gameManager = FindObjectOfType<LimitedShotGameManager>();
    }

    private IEnumerator Stop(float delay, Transform newParent)
    {
        yield return new WaitForSeconds(delay);
        scaleDown.enabled = false;
        rotation.enabled = false;

        if (rigidB)
        {
            rigidB.velocity = Vector2.zero;

            if (OnHit != null)
            {
                OnHit(coll);
            }

            if (OnShotEnd != null)
            {
                OnShotEnd();
            }

            Destroy(rigidB);
        }

        Vector2 originaScale = transform.localScale;
        transform.SetParent(newParent);
        transform.localScale = originaScale;
        gameManager.MarkShotImage(true);
        hasHit = true;
        spriteRenderer.sprite = sunkSprite;
        StopAllCoroutines();
    }

    private IEnumerator DestroyAfterTime(float delay)
    {
        yield return new WaitForSeconds(delay);
        EndShot();
    }

    private void EndShot()
    {
        // A stopped arrow stays in the scene, and this guard keeps a later timer or invisibility
        // event from counting it as a miss.
        if(hasHit)
        {
            return;
        }

        if(OnShotEnd != null)
        {
            OnShotEnd();
        }

        gameManager.MarkShotImage(false);
        Destroy(gameObject);
    }
}
