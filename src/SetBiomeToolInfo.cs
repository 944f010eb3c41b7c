/*
 * On a button click, copies the name, sprite, coin reward percentage and loading rate of the
 * sibling SetBiomeTool's tool into the shared BiomeToolInfoCanvas, then shows its panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetBiomeToolInfo : MonoBehaviour
{
    private SetBiomeTool biomeToolSetter;
    private void Awake()
    {
        biomeToolSetter = GetComponent<SetBiomeTool>();
        GetComponent<Button>().onClick.AddListener(PopulateCanvas);
    }

    private void PopulateCanvas()
    {
        BiomeToolInfoCanvas.Instance.NameText.text = biomeToolSetter.biomeTool.ToolName;
        BiomeToolInfoCanvas.Instance.Image.sprite = biomeToolSetter.biomeTool.Sprite;
        // The format rounds to one decimal, so 12.46 shows as 12.5.
        BiomeToolInfoCanvas.Instance.CoinRewardText.text = biomeToolSetter.biomeTool.CoinRewardPercentage.ToString("##.#");
        BiomeToolInfoCanvas.Instance.WaitRateText.text = biomeToolSetter.biomeTool.LoadingRate.ToString("#.#");
        BiomeToolInfoCanvas.Instance.SetPanelActive(true);
    }
}
