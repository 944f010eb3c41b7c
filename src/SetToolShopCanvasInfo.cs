/*
 * Fills the shared BiomeToolShopCanvas panel when this button is clicked, reading the tool held by
 * the SetBiomeTool found above this object, and points the panel's Buy button at this object's
 * ShopItem.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetToolShopCanvasInfo : MonoBehaviour {
    SetBiomeTool biomeToolSetter;
    ShopItem shopItem;

    private void OnEnable() {
        shopItem = GetComponent<ShopItem>();
        biomeToolSetter = GetComponentInParent<SetBiomeTool>();

        Button shopButton = GetComponent<Button>();
        // Added on every enable and removed on disable, so a click fills the panel once.
        shopButton.onClick.AddListener(PopulateCanvas);
    }

    private void OnDisable() {
        GetComponent<Button>().onClick.RemoveListener(PopulateCanvas);
    }

    void PopulateCanvas() {
        // The tool is read at click time, so the panel shows whatever tool the parent holds then.
        BiomeToolShopCanvas.Instance.NameText.text = biomeToolSetter.biomeTool.ToolName;
        BiomeToolShopCanvas.Instance.Image.sprite = biomeToolSetter.biomeTool.Sprite;
        BiomeToolShopCanvas.Instance.CoinRewardText.text = biomeToolSetter.biomeTool.CoinRewardPercentage.ToString("##.#");
        BiomeToolShopCanvas.Instance.WaitRateText.text = biomeToolSetter.biomeTool.LoadingRate.ToString("#.#");
        BiomeToolShopCanvas.Instance.CostValueText.text = biomeToolSetter.biomeTool.Cost.ToString("#####");
        // Clearing first leaves only this item's Purchase on the Buy button.
        BiomeToolShopCanvas.Instance.BuyButton.onClick.RemoveAllListeners();
        BiomeToolShopCanvas.Instance.BuyButton.onClick.AddListener(shopItem.Purchase);
        BiomeToolShopCanvas.Instance.SetPanelActive(true);
    }
}
