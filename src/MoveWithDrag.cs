using UnityEngine;

/// <summary>
/// Subscribes to the drag event while enabled. Move currently has no body.
/// </summary>
public class MoveWithDrag : MonoBehaviour
{
    private bool canMove;

    void OnEnable()
    {
        TouchInputManager.OnSingleTouchDrag += Move;
    }

    void OnDisable()
    {
        TouchInputManager.OnSingleTouchDrag -= Move;
    }

    void Move()
    {
        
    }
}
