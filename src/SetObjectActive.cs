/*
 * Switches every GameObject in the one listed array off or on together.
 */
using UnityEngine;

public class SetObjectActive : MonoBehaviour {
    [SerializeField] GameObject[] objectsToDisable;

    public void DisableAll() {
        foreach (GameObject go in objectsToDisable) {
            go.SetActive(false);
        }
    }

    public void EnableAll() {
        foreach (GameObject go in objectsToDisable) {
            go.SetActive(true);
        }
    }
}
