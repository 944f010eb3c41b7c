using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shared panel that describes a tool.
/// </summary>
public class BiomeToolInfoCanvas : MonoBehaviour
{
    public static BiomeToolInfoCanvas Instance { get; private set; }

    public Text NameText;
    public Text CoinRewardText;
    public Text WaitRateText;
    public Image Image;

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
