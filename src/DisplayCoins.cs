/*
 * Each frame shows the saved "Coins" count with digit grouping, e.g. 1234567 as 1,234,567 where
 * the culture groups with commas.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayCoins : MonoBehaviour {
    Text coinText;

    void Awake () {
        coinText = GetComponent<Text>();
	}
	
	void Update () {
        // Zero gets its own branch because the "###,###" pattern prints nothing for 0.
        if(PlayerPrefs.GetInt("Coins", 0).ToString() == "0")
        {
            coinText.text = "0";
        }
        else
        {
            coinText.text = PlayerPrefs.GetInt("Coins", 0).ToString("###,###");
        }
	}
}
