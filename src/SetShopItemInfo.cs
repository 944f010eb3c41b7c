/*
 * Binds a shop button to its ShopItemInfo asset: on enable it copies the cost into the ShopItem
 * and the button label, and on click it fills the shared ShopCanvas panel with the item's details
 * and shows it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetShopItemInfo : MonoBehaviour {
    public ShopItemInfo shopItemInfo;
    private ShopItem shopItem;

    private Button shopButton;

    private void OnEnable() {
        shopButton = GetComponent<Button>();
        // A listener is added on every enable and removed on disable, so a click fills the panel
        // once.
        shopButton.onClick.AddListener(SetShopCanvasInfo);
        shopItem = GetComponent<ShopItem>();
        // The cost comes from the asset, so the ShopItem charges what the label shows.
        shopItem.cost = shopItemInfo.Cost;

        Text costText = GetComponentInChildren<Text>();
        costText.text = shopItemInfo.Cost.ToString("####") + " Coins";
    }

    private void OnDisable() {
        shopButton.onClick.RemoveListener(SetShopCanvasInfo);
    }

    private void SetShopCanvasInfo() {
        ShopCanvas.Instance.NameText.text = shopItemInfo.Name;
        ShopCanvas.Instance.Image.sprite = shopItemInfo.Sprite;
        ShopCanvas.Instance.ListText.text = shopItemInfo.BiomeList;
        ShopCanvas.Instance.LoadingRateText.text = shopItemInfo.LoadingRate.ToString("#.#");
        ShopCanvas.Instance.CostValueText.text = shopItemInfo.Cost.ToString("####");
        // Listeners from a previously viewed item are cleared, so Buy purchases only the item
        // shown now.
        ShopCanvas.Instance.BuyButton.onClick.RemoveAllListeners();
        ShopCanvas.Instance.BuyButton.onClick.AddListener(shopItem.Purchase);
        ShopCanvas.Instance.SetPanelActive(true);
    }
}
