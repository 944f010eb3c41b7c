/*
 * Fires the inspector-set UnityEvent each time this component is enabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnEnableInvokeUnityEvent : MonoBehaviour {
    [SerializeField] private UnityEvent unityEvent;

    void OnEnable() {
        unityEvent.Invoke();
    }
}
