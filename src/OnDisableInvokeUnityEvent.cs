/*
 * Fires the inspector-set UnityEvent whenever this component is disabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnDisableInvokeUnityEvent : MonoBehaviour {
    [SerializeField] private UnityEvent unityEvent;

    private void OnDisable() {
        unityEvent.Invoke();
    }
}
