using UnityEngine;

/// <summary>
/// Keeps the player's coin balance in PlayerPrefs "Coins", which DisplayCoins shows.
/// </summary>
public class CoinManager : MonoBehaviour
{
    public static CoinManager Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void AddCoins(int amount)
    {
        PlayerPrefs.SetInt("Coins", GetBalance() + amount);
    }

    public int GetBalance()
    {
        return PlayerPrefs.GetInt("Coins", 0);
    }
}
