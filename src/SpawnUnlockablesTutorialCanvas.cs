/*
 * Shows the unlockables prompt the first time this button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpawnUnlockablesTutorialCanvas : MonoBehaviour
{
    public void OnEnable()
    {
        GetComponent<Button>().onClick.AddListener(SpawnTutorialCanvas);
    }

    public void OnDisable()
    {
        GetComponent<Button>().onClick.RemoveListener(SpawnTutorialCanvas);
    }

    public void SpawnTutorialCanvas()
    {
        // The flag is stored as the string true or false, so the prefab from Resources is spawned
        // only once until PlayerPrefs are cleared.
        if (PlayerPrefs.GetString("HasShownUnlockablesTutorial", "false") == "false")
        {
            PlayerPrefs.SetString("HasShownUnlockablesTutorial", "true");
            Instantiate(Resources.Load<GameObject>("UnlockablesPromptCanvas"));
        }
    }
}
