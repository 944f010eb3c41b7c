using UnityEngine;

/// <summary>
/// A biome of a planet; its completion is the fraction of its species that are unlocked.
/// </summary>
public class BiomeInfo : MonoBehaviour
{
    public string BiomeName;
    public PlanetInfo Planet;
    public float completionValue;

    [SerializeField] private UnlockableObject[] species;

    void OnEnable()
    {
        int unlocked = 0;

        foreach (UnlockableObject u in species)
        {
            if (u.IsUnlocked)
            {
                unlocked++;
            }
        }

        completionValue = (float)unlocked / (float)species.Length;
    }
}
