using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shared panel that sells a species.
/// </summary>
public class ShopCanvas : MonoBehaviour
{
    public static ShopCanvas Instance { get; private set; }

    public Text NameText;
    public Text ListText;
    public Text LoadingRateText;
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
