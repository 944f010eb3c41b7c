using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Each item spends coins on purchase and runs its own event, or the shop's failure event when the
/// balance is short.
/// </summary>
public class ShopItem : MonoBehaviour
{
	//the cost of the item
	public float cost;
    [HideInInspector]
   
	public Text CostText;

    [SerializeField]
    private UnityEvent onPurchaseUnityEvent;

    void Awake(){
	   CostText = GetComponentInChildren<Text>();
    }
	
	public void Purchase(){
		   if(CoinManager.Instance.GetBalance() >= cost){
		      print("COST: " + cost);
                  // Coins are whole, so a cost of 9.7 is checked against 9.7 and deducts 10.
                  CoinManager.Instance.AddCoins(-Mathf.CeilToInt(cost));
                  onPurchaseUnityEvent.Invoke();
		 } else {
                  ShopManager.Instance.OnPurchaseFailedUnityEvent.Invoke();
		 }
	}

}
