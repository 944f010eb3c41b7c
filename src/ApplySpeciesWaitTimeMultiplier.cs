using UnityEngine;
using UnityEngine.UI;

public class ApplySpeciesWaitTimeMultiplier : MonoBehaviour
{
    /// <summary>
    /// Used when the button has no shop info under it, e.g. a default species.
    /// </summary>
    private float defaultLoadRate = 2.0f;
    private void OnEnable()
    {
        // Added on each enable and removed on disable, so a click applies the rate once.
        GetComponent<Button>().onClick.AddListener(ApplyLoadRate);
    }

    private void OnDisable()
    {
        GetComponent<Button>().onClick.RemoveListener(ApplyLoadRate);
    }

    private void ApplyLoadRate()
    {
        // Checks inactive children as well, so hidden shop info still sets the rate.
        if (GetComponentInChildren<SetShopItemInfo>(true))
        {
            MiniGameManager.Instance.LoadRate = GetComponentInChildren<SetShopItemInfo>(true).shopItemInfo.LoadingRate;
        }
        else
        {
            MiniGameManager.Instance.LoadRate = defaultLoadRate;
        }

    }
}
