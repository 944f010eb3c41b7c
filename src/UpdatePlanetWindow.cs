/*
 * Copies a PlanetInfo's name, completion text, latest species and completion value into the
 * window's UI elements.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdatePlanetWindow : MonoBehaviour
{
    [SerializeField] Text planetText = null;
    [SerializeField] Text biomeCompletionText = null;
    [SerializeField] Text latestSpeciesText = null;
    [SerializeField] Slider completionSlider = null;
    [SerializeField] Image planetImage = null;

    public void UpdateWindow(PlanetInfo newPlanet)
    {
        planetText.text = newPlanet.planetInfo.planetName;
        biomeCompletionText.text = newPlanet.planetInfo.biomeCompletionString;
        latestSpeciesText.text = "Latest Species: " + newPlanet.planetInfo.latestSpeciesString;
        completionSlider.value = newPlanet.planetInfo.completionValue;
        // The sprite is replaced only when the image already shows one and the new planet supplies
        // one, so a missing planet image never clears the current sprite.
        if (planetImage.sprite && newPlanet.planetImage)
        {
            planetImage.sprite = newPlanet.planetImage;
        }
    }
}
