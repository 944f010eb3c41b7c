/*
 * Grants a one-time coin reward when the sibling UnlockableObject raises OnUnlock, but only if its
 * unlock button has a SetShopItemInfo child and no PlayerPrefs flag for this Identifier exists
 * yet.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddCoinsOnSpeciesUnlock : MonoBehaviour
{
    private void Awake()
    {
        GetComponent<UnlockableObject>().OnUnlock += AddCoins;
    }

    private void AddCoins()
    {
        if(GetComponent<UnlockableObject>().unlockButton.gameObject.GetComponentInChildren<SetShopItemInfo>(true) && PlayerPrefs.GetString(GetComponent<UnlockableObject>().Identifier + "HasRewardedCoins", "false") == "false")
        {
            PlayerPrefs.SetString(GetComponent<UnlockableObject>().Identifier + "HasRewardedCoins", "true");
            float coinPercentage = GetComponentInParent<BiomeToolManager>().currentToolInfo.CoinRewardPercentage / 100.0f;
            float unitCost = GetComponent<UnlockableObject>().unlockButton.gameObject.GetComponentInChildren<SetShopItemInfo>(true).shopItemInfo.Cost;
            // The reward is the item's cost times the tool's reward percentage, rounded up: a cost
            // of 30 at 25 percent gives 7.5, so 8 coins.
            CoinManager.Instance.AddCoins(Mathf.CeilToInt(unitCost * coinPercentage));
        }
    }
}
