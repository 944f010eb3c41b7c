using UnityEngine;

/// <summary>
/// Counts each achievement's progress in PlayerPrefs under the achievement's name.
/// </summary>
public class AchievementManager : MonoBehaviour
{
    public static AchievementManager Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void IncrementAchievement(string name)
    {
        PlayerPrefs.SetInt(name, PlayerPrefs.GetInt(name, 0) + 1);
    }
}
