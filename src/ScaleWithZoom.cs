/*
 * Pinch-zooms a RectTransform. A two-finger touch start records the rect's scale and position and
 * the vector to the pinch midpoint. While the touch lasts, Update eases the scale toward the start
 * scale times the zoom amount and shifts the position to match; release stops it. Crossing a
 * threshold scale fires one event in each direction.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ScaleWithZoom : MonoBehaviour
{
    
    [SerializeField]
    private float minScaleMultiplier = 1;

    [SerializeField]
    private float maxScaleMultiplier = 5;

    [SerializeField]
    private RectTransform rectTransformToScale;

    [Tooltip("Will fire off an event when the rectTransform reaches this scale")]
    [SerializeField]
    private Vector2 zoomInThresholdScale;

    [SerializeField]
    private float moveSpeed = 2;

    [SerializeField]
    private float scaleSpeed = 2;

    private bool canScale = false;

    //the scale of rectTransformToScale when the user starts zooming
    private Vector2 scaleAtZoomStart;
    private Vector2 originalScale;
    private Vector2 minScale;
    private Vector2 maxScale;

    //vector to zoom mid position at zoom start
    private Vector2 initialZoomVector;

    private Vector2 initialPositionAtZoomStart;
    private bool zoomInThresholdReached;

    [SerializeField]
    private UnityEvent OnZoomEnabled;

    [SerializeField]
    private UnityEvent OnZoomDisabled;

    [SerializeField]
    private UnityEvent OnZoomInThresholdReached;

    [SerializeField]
    private UnityEvent OnZoomInThresholdRescinded;
    


    private void Update() {
        if(canScale) {
            Vector2 zoomScale = scaleAtZoomStart * TouchInputManager.CurrentZoomAmount;

            // Targets apply only when their magnitude lies strictly between the bounds: from scale
            // (1,1) with multipliers 1 and 5, a zoom of 2 gives (2,2) and passes, while 6 gives
            // (6,6) and is ignored.
            if(zoomScale.magnitude > minScale.magnitude && zoomScale.magnitude < maxScale.magnitude) {
                rectTransformToScale.localScale = Vector2.Lerp(rectTransformToScale.localScale, zoomScale, Time.deltaTime * scaleSpeed);
                // The offset is initialZoomVector times the relative scale change, negated when
                // the rect is larger than at start: growing from (1,1) to (2,2) gives a ratio of
                // 1, so the rect moves by the full vector away from the midpoint.
                rectTransformToScale.position = Vector2.Lerp(rectTransformToScale.position, initialPositionAtZoomStart + 
                    initialZoomVector * (((Vector2)rectTransformToScale.localScale - scaleAtZoomStart).magnitude / scaleAtZoomStart.magnitude) 
                    * (rectTransformToScale.localScale.magnitude > scaleAtZoomStart.magnitude ? -1 : 1), Time.deltaTime * moveSpeed);
            }

            // The flag makes each crossing fire once; a magnitude exactly equal to the threshold
            // fires neither event.
            if(rectTransformToScale.localScale.magnitude > zoomInThresholdScale.magnitude && !zoomInThresholdReached) {
                zoomInThresholdReached = true;
                OnZoomInThresholdReached.Invoke();
            }

            if(rectTransformToScale.localScale.magnitude < zoomInThresholdScale.magnitude && zoomInThresholdReached) {
                zoomInThresholdReached = false;
                OnZoomInThresholdRescinded.Invoke();
            }
        }
    }

    void OnEnable() {
        // The scale is captured on each enable, and the min and max bounds are multiples of it.
        originalScale = rectTransformToScale.localScale;
        minScale = originalScale * minScaleMultiplier;
        maxScale = originalScale * maxScaleMultiplier;

        TouchInputManager.OnDoubleTouchStart += EnableScaling;
        TouchInputManager.OnDoubleTouchRelease += DisableScaling;
    }

    void OnDisable() {
        TouchInputManager.OnDoubleTouchStart -= EnableScaling;
        TouchInputManager.OnDoubleTouchRelease -= DisableScaling;
    }

    private void EnableScaling() {
        initialZoomVector = TouchInputManager.CurrentZoomMidPosition - (UnityEngine.Vector2)rectTransformToScale.position;
        initialPositionAtZoomStart = rectTransformToScale.position;
        scaleAtZoomStart = rectTransformToScale.localScale;
        canScale = true;
        OnZoomEnabled.Invoke();
    }

    private void DisableScaling() {
        canScale = false;
        OnZoomDisabled.Invoke();
    }
}
