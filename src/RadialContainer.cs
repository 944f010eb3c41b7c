/*
 * Lays the child nodes out on a circle around this object once, then turns the ring so the focused
 * node faces its target direction. A swipe inside a vertical band of the screen, or a direct call,
 * moves focus to a neighbouring node and swaps which one is scaled up. Update then spins the ring
 * a fixed step each frame until it lines up, and saves the focus and facing to PlayerPrefs for the
 * next Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RadialContainer : MonoBehaviour
{
	[Tooltip("Angle to use if transforms are not spaced evenly")]
	[SerializeField]
	private float angleTheta = 20;

    [SerializeField]
    private float radius = 500;

    [SerializeField]
    private bool spaceTransformsEvenly = true;

    [SerializeField]
    private Vector2 directionToStartPopulating = Vector2.left;

    [Tooltip("After spreading out the rects, what direction should the parent transform face?")]
    [SerializeField]
    private Vector2 directionToFaceAfterPopulating = Vector2.left;

    [SerializeField]
    private TransformNode[] transforms;


    [SerializeField]
    private TransformNode currentFocusedNode = null;

    [Header("Scaling")]
    [SerializeField]
    bool scalesUpFocusedTransform = true;

    [SerializeField]
    Vector2 focusedScale;


    [SerializeField]
    bool rotatesWithInputSwipe;

    [Header("Rotating")]
    [SerializeField]
    float minViewportYToRotate = 0.5f;

    [SerializeField]
    float maxViewportYToRotate = 0.5f;

    [SerializeField]
    float spinSpeed = 2f;

    Coroutine spinCo = null;

    /// <summary>
    /// Limits the layout in OnEnable to the first enable, so later enables leave positions and
    /// rotation as they were.
    /// </summary>
    private bool hasCreated;

    bool isRotatingRight;

    /// <summary>
    /// Restores focus from the object named in PlayerPrefs; that object must exist and carry a
    /// TransformNode.
    /// </summary>
    private void Awake() {
        //Switch focused planet to the last one that was selected
        currentFocusedNode = GameObject.Find(PlayerPrefs.GetString("CurrentFocusedPlanet", "Kalu")).GetComponent<TransformNode>();
        directionToFaceAfterPopulating = new Vector2(PlayerPrefs.GetFloat("CurrentFocusedPlanetRotationX", -0.435f), PlayerPrefs.GetFloat("CurrentFocusedPlanetRotationY", 0.9f));
    }


    private void OnEnable() {
        // Swipes are subscribed on every enable, as OnDisable removes them.
        if(rotatesWithInputSwipe) {
            TouchInputManager.OnSingleTouchDragRelease += Rotate;
        }

        if(hasCreated)
            return;

        // Zeroing the rotation first makes the local positions below relative to an unrotated
        // ring.
        transform.eulerAngles = Vector3.zero;
        EnableAllTransforms();
        Vector2 direction = directionToStartPopulating;

        //Spread out transforms around center node
        foreach(var item in transforms) {
            item.transform.localPosition = direction.normalized * radius;
            // The direction turns by 360 divided by the node count each step, for example 60
            // degrees for six nodes, or by angleTheta when spacing is uneven.
            direction = Quaternion.AngleAxis(spaceTransformsEvenly ? 360f / transforms.Length : angleTheta, Vector3.forward) * direction;
        }

        currentFocusedNode.Scaler.ScaleToTarget(focusedScale);
        currentFocusedNode.InvokeOnBecameFocused();

        // The facing is set after layout, so the whole ring turns together and the nodes keep
        // their spread.
        transform.right = directionToFaceAfterPopulating;

        hasCreated = true;
    }

    private void OnDisable() {
        if(rotatesWithInputSwipe) {
            TouchInputManager.OnSingleTouchDragRelease -= Rotate;
        }

        if(spinCo != null) { StopCoroutine(spinCo); spinCo = null; }
    }

    private void Rotate() {
        // Drags whose viewport y lies outside the min and max band are ignored, with both ends
        // counting as inside; a drag with positive x counts as rotating right.
        if(TouchInputManager.CurrentTouchPositionViewportSpace.y < minViewportYToRotate ||
            TouchInputManager.CurrentTouchPositionViewportSpace.y > maxViewportYToRotate) { return; }

        Rotate(TouchInputManager.CurrentDragDirection.x > 0);
    }

    public void Rotate(bool rotatingRight) {
        isRotatingRight = rotatingRight;

        // The direction is stored even when the call is ignored, and Update keeps spinning that
        // way; the call is ignored while spinCo is set or the focused node is still scaling.
        if(spinCo != null || !currentFocusedNode.Scaler.DoneScaling) return;

        currentFocusedNode.Scaler.RevertToOriginalScale();
        // Rotating right moves focus to the node's LeftTransform, and rotating left moves it to
        // its RightTransorm.
        currentFocusedNode = rotatingRight ? currentFocusedNode.LeftTransform : currentFocusedNode.RightTransorm;

        currentFocusedNode.Scaler.ScaleToTarget(focusedScale);
    }

	private void Update()
	{
		// Turns spinSpeed degrees per frame, clockwise for right rotation, until transform.right
		// is within 0.04 of the node's target direction.
		if(Vector2.Distance(transform.right, currentFocusedNode.targetDirectionToCenter) > 0.04f) {
			transform.eulerAngles = new Vector3(0, 0, transform.eulerAngles.z + spinSpeed * (isRotatingRight ? -1 : 1));
		} else {
			// While aligned, this branch runs every frame, so it fires the focus event and saves
			// the focus and facing each time.
			currentFocusedNode.InvokeOnBecameFocused();
           PlayerPrefs.SetString("CurrentFocusedPlanet", currentFocusedNode.gameObject.name);
           PlayerPrefs.SetFloat("CurrentFocusedPlanetRotationX", transform.right.x);
           PlayerPrefs.SetFloat("CurrentFocusedPlanetRotationY", transform.right.y);
		}
	}


    private IEnumerator SpinToTarget(Transform targetToFocus, bool isSpinningRight) {
        //Store the current rotation of the transform
        Quaternion start = transform.rotation;
        Quaternion target = Quaternion.FromToRotation(transform.right, currentFocusedNode.targetDirectionToCenter);

        float i = 0;
        while(i < 1) {
            // With spinSpeed 2, i reaches 1 after about half a second.
            i += Time.deltaTime * spinSpeed;
            transform.rotation = Quaternion.Lerp(start, target, i);
            yield return null;
        }
        
        print(transform.right);
        currentFocusedNode.InvokeOnBecameFocused();
        spinCo = null;
    }

    public void ResetTransformScaleSpeeds() {
        foreach(var item in transforms) {
            item.Scaler.ResetScaleSpeed();
        }
    }

    /// <summary>
    /// Disable all transforms that aren't focused
    /// </summary>
    public void DisableTransformsExceptFocused() {
        foreach(var item in transforms) {
            if(item != currentFocusedNode)
                item.gameObject.SetActive(false);
        }
    }

    public void EnableAllTransforms() {
        foreach(var item in transforms) {
            item.gameObject.SetActive(true);
        }
    }
}
