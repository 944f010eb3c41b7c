/*
 * Eases the object's local scale toward a target in a coroutine, one run at a time. Each frame
 * moves a share of the remaining gap equal to Time.deltaTime times the current speed, so with
 * speed 2 at 50 frames per second the gap shrinks by 4% a frame, and the run ends once within 0.05
 * of the target rather than exactly on it. DoneScaling reads false while a run is going. Start
 * sets the speed from originalScaleSpeed; SetScaleSpeed overrides it until ResetScaleSpeed is
 * called.
 */
using System.Collections;
using UnityEngine;

public class ScaleToTargetScale : MonoBehaviour {
    private float currentScaleSpeed;
    private Coroutine scaleCo;

    [SerializeField] private float originalScaleSpeed = 2f;
    [SerializeField] private Vector2 originalScale = Vector2.one;

    public bool DoneScaling { get; private set; }

    public void ScaleToTarget(float scaleMultiplier) {
        // Requests made while inactive or while another run is going are dropped, not queued.
        if (this.gameObject.activeInHierarchy) {
            if (scaleCo == null) {
                scaleCo = StartCoroutine(ScaleToTargetCo(scaleMultiplier));
            }
        }
    }

    public void ScaleToTarget(Vector2 targetScale) {
        if (this.gameObject.activeInHierarchy) {
            if (scaleCo == null) {
                scaleCo = StartCoroutine(ScaleToTargetCo(targetScale));
            }
        }
    }

    public void RevertToOriginalScale() {
        ScaleToTarget(originalScale);
    }

    public void SetScaleSpeed(float newSpeed) {
        currentScaleSpeed = newSpeed;
    }

    /// <summary>
    /// Sets a uniform scale at once without touching a running coroutine.
    /// </summary>
    public void SetScaleImmidiate(float scale) {
        this.transform.localScale = new Vector2(scale, scale);
    }

    public void ResetScaleSpeed() {
        currentScaleSpeed = originalScaleSpeed;

    }

    private IEnumerator ResetCo(float delay) {
        yield return new WaitForSeconds(delay);
        ResetScaleSpeed();
    }

    private void Start() {
        ResetScaleSpeed();
    }


    /// <summary>
    /// Clears any handle left from before, so a fresh request can start.
    /// </summary>
    private void OnEnable() {
        DoneScaling = true;
        scaleCo = null;
    }

    /// <summary>
    /// A stopped coroutine never reaches its closing lines, so their reset of DoneScaling and the
    /// handle is done here.
    /// </summary>
    private void OnDisable() {
        if (scaleCo != null) {
            StopCoroutine(scaleCo);
        }

        DoneScaling = true;
        scaleCo = null;
    }

    private IEnumerator ScaleToTargetCo(float scaleMultiplier) {
        DoneScaling = false;

        // The target is taken from the scale when the run starts: a multiplier of 0.5 on a scale
        // of 2 aims at 1.
        Vector2 targetScale = transform.localScale * scaleMultiplier;
        while ((((Vector2)transform.localScale) - targetScale).magnitude > 0.05f) {
            transform.localScale = Vector2.Lerp(transform.localScale, targetScale, Time.deltaTime * currentScaleSpeed);
            yield return null;
        }

        DoneScaling = true;
        scaleCo = null;
    }

    private IEnumerator ScaleToTargetCo(Vector2 targetScale) {
        DoneScaling = false;

        while ((((Vector2)transform.localScale) - targetScale).magnitude > 0.05f) {
            transform.localScale = Vector2.Lerp(transform.localScale, targetScale, Time.deltaTime * currentScaleSpeed);
            yield return null;
        }

        DoneScaling = true;
        scaleCo = null;
    }
}
