/*
 * Activates objectToEnable only on the first Enable call for a key built from the parent
 * UnlockableObject's Identifier and this object's name, then stores "true" under that key in
 * PlayerPrefs so later calls do nothing.
 */
using UnityEngine;

public class EnableOnce : MonoBehaviour
{
    [SerializeField] private GameObject objectToEnable;

    public void Enable()
    {
        print(PlayerPrefs.GetString(GetComponentInParent<UnlockableObject>().Identifier + gameObject.name + "Enabled", "false"));

        if (PlayerPrefs.GetString(GetComponentInParent<UnlockableObject>().Identifier + gameObject.name + "Enabled", "false") == "false")
        {
            objectToEnable.SetActive(true);
            PlayerPrefs.SetString(GetComponentInParent<UnlockableObject>().Identifier + gameObject.name + "Enabled", "true");
            print(PlayerPrefs.GetString(GetComponentInParent<UnlockableObject>().Identifier + gameObject.name + "Enabled", "false"));
        }

    }
}
