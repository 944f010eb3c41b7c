using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A focusable node linked to left and right neighbours, with a scaler and a focus event; when
/// staysUpright is set, each frame its right axis is reset to world right so it stays level.
/// </summary>
public class TransformNode : MonoBehaviour {
    public TransformNode LeftTransform;
    public TransformNode RightTransorm;

    [SerializeField] private UnityEvent onBecameFocused;

    public ScaleToTargetScale Scaler;

    [SerializeField] private bool staysUpright = true;

    public Vector2 targetDirectionToCenter;

    public void InvokeOnBecameFocused() {
        onBecameFocused.Invoke();
    }

    private void Update() {
        if (staysUpright) {
            transform.right = Vector3.right;
        }
    }
}
