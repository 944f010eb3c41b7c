/*
 * Fills biome and planet labels and sliders from a BiomeInfo, and on enable may spawn one-off
 * prompt canvases. Enabling restyles the slider background, fires its event, checks the parent
 * UnlockableObject for a time stamp after 0.2 seconds, and listens to its OnAvailable until
 * disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

//listens to updates on the biomes and can set the slider and texts
public class UpdateBiomeInfo : MonoBehaviour
{
    [SerializeField]
    private Text biomeNameText;

    [SerializeField]
    private Slider completionSlider;

    [SerializeField]
    private Text completenessText;

    [SerializeField]
    private Text planetName;

    [SerializeField]
    private Slider planetCompletionSlider;

    [SerializeField]
    private Text planetCompletionText;

    [SerializeField]
    private UnityEvent onEnable;

    private void OnEnable()
    {
        completionSlider.transform.Find("Background").GetComponent<Image>().sprite = Resources.Load<Sprite>("SliderBackground");
        completionSlider.transform.Find("Background").GetComponent<Image>().color = Color.white;

        onEnable.Invoke();

        // Invoke finds the delayed check by method name, so this string must match
        // SpawnCleanseCanvas.
        Invoke("SpawnCleanseCanvas", 0.2f);
        GetComponentInParent<UnlockableObject>().OnAvailable += SpawnPopulationCanvas;
    }

    private void OnDisable()
    {
        GetComponentInParent<UnlockableObject>().OnAvailable -= SpawnPopulationCanvas;
    }

    private void SpawnCleanseCanvas()
    {
        // While the parent has no time stamp, the cleanse prompt is spawned on every enable.
        if (!GetComponentInParent<UnlockableObject>().HasTimeStamp)
        {
            Instantiate(Resources.Load<GameObject>("BiomeCleanseCanvas"));
        }
    }

    private void SpawnPopulationCanvas()
    {
        // The prompt is spawned at most once per saved PlayerPrefs flag, and only if the parent is
        // available at that moment.
        if (GetComponentInParent<UnlockableObject>().IsAvailable && PlayerPrefs.GetString("HasShownPopulatingCanvas", "false") == "false")
        {
            PlayerPrefs.SetString("HasShownPopulatingCanvas", "true");
            Instantiate(Resources.Load<GameObject>("BeginPopulationPromptCanvas"));
        }
        
    }

    public void UpdateInfo(BiomeInfo biome)
    {
        biomeNameText.text = biome.BiomeName;
        completionSlider.value = biome.completionValue;

        // Completion values are fractions, so 0.4567 shows as 45.7 after scaling and one-decimal
        // formatting; this text is optional and is skipped when unassigned.
        if(completenessText)
            completenessText.text = "Ecosystem Completeness: " + (biome.completionValue * 100).ToString("F1") + "%";


        planetName.text = biome.Planet.planetInfo.planetName;
        planetCompletionSlider.value = biome.Planet.planetInfo.completionValue;
        planetCompletionText.text = (biome.Planet.planetInfo.completionValue * 100).ToString("F1") + "% Restored";
    }
}
