using UnityEngine;

/// <summary>
/// Holds the wait-time multiplier picked in the menus and the shot mini-game currently played.
/// </summary>
public class MiniGameManager : MonoBehaviour
{
    public static MiniGameManager Instance { get; private set; }

    public float LoadRate;

    public LimitedShotGameManager currentShotMiniGame;

    void Awake()
    {
        Instance = this;
    }
}
