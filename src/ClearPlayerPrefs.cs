/*
 * Deletes every PlayerPrefs key, including the saved reward and enable flags.
 */
using UnityEngine;
using UnityEngine.UI;


public class ClearPlayerPrefs : MonoBehaviour
{
    public void ResetPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
    }
}
