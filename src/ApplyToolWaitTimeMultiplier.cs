/*
 * Copies the current tool's loading rate from the parent BiomeToolManager into
 * MiniGameManager.LoadRate.
 */
using UnityEngine;
using UnityEngine.UI;

public class ApplyToolWaitTimeMultiplier : MonoBehaviour
{
    public void ApplyLoadRate()
    {
        MiniGameManager.Instance.LoadRate = GetComponentInParent<BiomeToolManager>().currentToolInfo.LoadingRate;
    }
}
