using UnityEngine;

/// <summary>
/// Holds the tool currently used on the biomes under it.
/// </summary>
public class BiomeToolManager : MonoBehaviour
{
    public Tool currentToolInfo;
}
