using UnityEngine;

/// <summary>
/// Names the tool that the buttons under it show and sell. SetTool, wired to the tool's purchase or
/// unlock, makes it the current tool of the biome above.
/// </summary>
public class SetBiomeTool : MonoBehaviour
{
    public Tool biomeTool;

    public void SetTool()
    {
        GetComponentInParent<BiomeToolManager>().currentToolInfo = biomeTool;
    }
}
