using UnityEngine;

/// <summary>
/// Subscribes to the drag event. Move currently has no body, and nothing unsubscribes.
/// </summary>
public class MoveWithDrag : MonoBehaviour
{
    private bool canMove;

    void OnEnable()
    {
        TouchInputManager.OnSingleTouchDrag += Move;
    }

    void Move()
    {
        
    }
}
