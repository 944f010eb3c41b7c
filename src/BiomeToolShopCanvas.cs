using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shared panel that sells a tool.
/// </summary>
public class BiomeToolShopCanvas : MonoBehaviour
{
    public static BiomeToolShopCanvas Instance { get; private set; }

    public Text NameText;
    public Text CoinRewardText;
    public Text WaitRateText;
    public Text CostValueText;
    public Image Image;
    public Button BuyButton;

    [SerializeField] private GameObject panel;

    void Awake()
    {
        Instance = this;
    }

    public void SetPanelActive(bool isActive)
    {
        panel.SetActive(isActive);
    }
}
