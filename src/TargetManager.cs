/*
 * Scores arrows that reach a target. A trigger contact hooks ScoreShot onto the arrow's OnHit and
 * lets the arrow stop after a speed-based delay, while a collision stops the arrow at once and
 * scores it directly. ScoreShot awards the first zone the arrow's collider touches, checking from
 * the bullseye outward. It then destroys the arrow after a delay and raises onHitUnityEvent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TargetManager : MonoBehaviour
{
    [SerializeField] private float referenceSpeed = 10.0f, maxPoints = 100.0f, arrowDestroyDelay = 0.5f;
    [SerializeField] private Transform transformToParentArrowsTo;
    [SerializeField] private Target bullseye, ring_0, ring_1, ring_2, ring_3;
    [SerializeField] private UnityEngine.Events.UnityEvent onHitUnityEvent;
    private GameObject currentArrow;
    private LimitedShotGameManager gameManager;

    private void OnEnable()
    {
        gameManager = FindObjectOfType<LimitedShotGameManager>();
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.GetComponentInParent<ArrowManager>())
        {
            // Only the latest arrow's root is kept, so if a second hit comes before the delay
            // ends, the pending destroy removes the newer arrow.
            currentArrow = other.transform.root.gameObject;

            ArrowManager arrow = other.GetComponentInParent<ArrowManager>();
            arrow.OnHit += ScoreShot;

            arrow.DisableAfterTime(referenceSpeed, transformToParentArrowsTo);
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if(other.gameObject.GetComponentInParent<ArrowManager>())
        {
            currentArrow = other.transform.root.gameObject;
            ArrowManager arrow = other.gameObject.GetComponentInParent<ArrowManager>();

            arrow.DisableImmidiately(transformToParentArrowsTo);
            // Only an arrow's collision scores and starts the destroy coroutine.
            ScoreShot(other.collider);
        }
    }

    private void ScoreShot(Collider2D coll)
    {
        // Only the bullseye also pays coins and adds them to the current mini game's gold.
        if (coll.IsTouching(bullseye.Collider))
        {
            gameManager.AddPoints(bullseye.PointValue);
            CoinManager.Instance.AddCoins(bullseye.CoinValue);
            MiniGameManager.Instance.currentShotMiniGame.currentGold += bullseye.CoinValue;
        }
        else if (coll.IsTouching(ring_0.Collider))
        {
            gameManager.AddPoints(ring_0.PointValue);
        }
        else if (coll.IsTouching(ring_1.Collider))
        {
            gameManager.AddPoints(ring_1.PointValue);
        }
        else if (coll.IsTouching(ring_2.Collider))
        {
            gameManager.AddPoints(ring_2.PointValue);
        }
        else if (coll.IsTouching(ring_3.Collider))
        {
            gameManager.AddPoints(ring_3.PointValue);
        }

        // A collider touching no zone scores nothing but is still destroyed.
        StartCoroutine(DestroyArrowCo());
    }

    private IEnumerator DestroyArrowCo()
    {
        yield return new WaitForSeconds(arrowDestroyDelay);
        Destroy(currentArrow);
        onHitUnityEvent.Invoke();
    }
}
