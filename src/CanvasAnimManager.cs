/*
 * Wraps this object's Animator so UI events can set its Idle and Zoom parameters, restart it, and
 * fire the configured zoom-in and zoom-out events.
 */
using UnityEngine;
using UnityEngine.Events;

public class CanvasAnimManager : MonoBehaviour
{
    [SerializeField]
    private UnityEvent onZoomInUnityEvent;

    [SerializeField]
    private UnityEvent onZoomOutUnityEvent;

    private Animator anim;

    void Awake()
    {
        anim = GetComponent<Animator>();
        SetZoomFloat(0f);
    }

    public void InvokeOnZoomIn() => onZoomInUnityEvent.Invoke();
    public void InvokeOnZoomOut() => onZoomOutUnityEvent.Invoke();

    public void SetIdle(bool isIdle) => anim.SetBool("Idle", isIdle);
    public void SetZoomFloat(float newValue) => anim.SetFloat("Zoom", newValue);
    public void RestartAnim()
    {
        // Turning the Animator off and on again restarts it from its default state.
        anim.enabled = false;
        anim.enabled = true;

    }

}
