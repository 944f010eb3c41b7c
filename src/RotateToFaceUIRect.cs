using UnityEngine;

/// <summary>
/// Turns the object so that its right side faces a UI rect.
/// </summary>
public class RotateToFaceUIRect : MonoBehaviour
{
    [SerializeField] private RectTransform rectToFace;

    public void Activate()
    {
        transform.right = rectToFace.position - transform.position;
    }
}
