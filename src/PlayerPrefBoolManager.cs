/*
 * Stores named flags in PlayerPrefs as 1 or 0 and, when one is checked, raises one of two
 * inspector events.
 */
using UnityEngine;
using UnityEngine.Events;

public class PlayerPrefBoolManager : MonoBehaviour {
    [SerializeField] private UnityEvent onBoolTrueWhenChecked;
    [SerializeField] private UnityEvent onBoolFalseWhenChecked;

    public void SetPlayerPrefToTrue(string prefName) {
        PlayerPrefs.SetInt(prefName, 1);
    }

    public void SetPlayerPrefToFalse(string prefName) {
        PlayerPrefs.SetInt(prefName, 0);
    }

    public void CheckPlayerPref(string prefName) {
        // A flag that was never saved counts as false.
        if (!PlayerPrefs.HasKey(prefName)) {
            onBoolFalseWhenChecked.Invoke();
            return;
        }

        // A stored value other than 1 or 0 raises neither event.
        if (PlayerPrefs.GetInt(prefName) == 1) {
            onBoolTrueWhenChecked.Invoke();
        } 
        else if (PlayerPrefs.GetInt(prefName) == 0) {
            onBoolFalseWhenChecked.Invoke();
        }
    }
}
