/*
 * Keeps a planet's progress record, saved as JSON in PlayerPrefs under the planet name plus
 * "info". Awake, Update and OnEnable reload the record from that key, so once something is saved,
 * the saved copy replaces the fields in memory every frame. IncrementBiomes recounts unlocked
 * biomes and SetLatestSpecies records a species name; each raises onInfoUpdate and then writes the
 * JSON back. Biome counts become a fraction and a label, e.g. 3 of 4 unlocked gives 0.75 and "3/4
 * Biomes Restored".
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A plain serializable class so JsonUtility can write and read it.
/// </summary>
[System.Serializable]
public class PlanetInfoSerialized {
    public string planetName;
    public string biomeCompletionString;
    public string latestSpeciesString;
    public float completionValue;
    public int biomesComplete;
}

public class PlanetInfo : MonoBehaviour {
    public PlanetInfoSerialized planetInfo;

    [SerializeField] public Sprite planetImage;

    [SerializeField]UnlockableObject[] biomes;

    [SerializeField] private UnityEvent onInfoUpdate;

    void Awake () {
        RecoverJSon();
    }

	void Update () {
        RecoverJSon();
	}

    void GetInfo() {
        if (biomes.Length > 0) {
            planetInfo.biomesComplete = 0;

            foreach (UnlockableObject u in biomes) {
                if (u.IsUnlocked) {
                    planetInfo.biomesComplete++;
                }
            }
        }

        planetInfo.completionValue = (float)planetInfo.biomesComplete / (float)biomes.Length;
        planetInfo.biomeCompletionString = planetInfo.biomesComplete + "/" + biomes.Length + " Biomes Restored";
    }

    public void OnEnable() {
        // Recounting and saving come first, so the reload that follows reads the fresh counts.
        IncrementBiomes();
        RecoverJSon();
    }

    public void IncrementBiomes() {
        // With no biomes nothing is counted, saved or announced.
        if (biomes.Length == 0) {
            return;
        }

        planetInfo.biomesComplete = 0;

        foreach(UnlockableObject u in biomes) {
            if (u.IsUnlocked) {
                planetInfo.biomesComplete++;
            }
        }

        planetInfo.biomeCompletionString = planetInfo.biomesComplete + "/" + biomes.Length + " Biomes Restored";
        planetInfo.completionValue = (float)planetInfo.biomesComplete / (float)biomes.Length;

        onInfoUpdate.Invoke();
        UpdateJSon();
    }

    public void SetLatestSpecies(string name) {
        planetInfo.latestSpeciesString = name;
        // The name is also kept under its own key, the planet name plus "LatestSpecies".
        PlayerPrefs.SetString(planetInfo.planetName + "LatestSpecies", planetInfo.latestSpeciesString);

        onInfoUpdate.Invoke();
        UpdateJSon();
    }

    void UpdateJSon() {
        string jsonPlanetInfo = JsonUtility.ToJson(planetInfo);

        PlayerPrefs.SetString(planetInfo.planetName + "info", jsonPlanetInfo);
    }

    void RecoverJSon () {
        // The key uses the planetName already in the record, so it must be set in the inspector
        // before the first load.
        string jsonPlanetInfo = PlayerPrefs.GetString(planetInfo.planetName + "info", string.Empty);

        // With nothing saved yet, the inspector values stay as they are.
        if (!string.IsNullOrEmpty(jsonPlanetInfo)) {
            planetInfo = JsonUtility.FromJson<PlanetInfoSerialized>(jsonPlanetInfo);
        }
    }
}
