using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Holds the event fired when a purchase fails for want of coins.
/// </summary>
public class ShopManager : MonoBehaviour
{
    public static ShopManager Instance { get; private set; }

    public UnityEvent OnPurchaseFailedUnityEvent;

    void Awake()
    {
        Instance = this;
    }
}
