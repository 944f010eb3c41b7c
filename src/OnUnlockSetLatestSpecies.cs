/*
 * When the sibling UnlockableObject unlocks, turns this GameObject's name into a spaced display
 * name and hands it to the nearest parent PlanetInfo as the latest species.
 */
using UnityEngine;

public class OnUnlockSetLatestSpecies : MonoBehaviour {
    private void OnEnable() {
        UnlockableObject unlockableObject = GetComponent<UnlockableObject>();

        // Subscribes on every enable and unsubscribes on disable.
        unlockableObject.OnUnlock += SetSpecies;
    }

    private void OnDisable() {
        GetComponent<UnlockableObject>().OnUnlock -= SetSpecies;
    }

    public void SetSpecies() {

        // Objects whose name contains "Tool" are skipped.
        if (gameObject.name.Contains("Tool")) {
            return;
        }

        string newValue = string.Empty;

        // A space goes before each capital, so "RedFox" becomes " Red Fox", leading space
        // included.
        foreach (char c in gameObject.name) {
            if (char.IsUpper(c)) {
                newValue += " " + c;
            }
            else {
                newValue += c;
            }
        }

        print("Setting name to " + newValue);

        // Without a PlanetInfo above it, the name is only printed.
        if (GetComponentInParent<PlanetInfo>()) {
            GetComponentInParent<PlanetInfo>().SetLatestSpecies(newValue);
        }
    }
}
