using UnityEngine;

/// <summary>
/// Names the tool that the buttons under it show and sell.
/// </summary>
public class SetBiomeTool : MonoBehaviour
{
    public Tool biomeTool;
}
