using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The end screen of an arcade shot round.
/// </summary>
public class ArcadeScoreCanvas : MonoBehaviour
{
    public static ArcadeScoreCanvas Instance { get; private set; }

    public Text scoreText;
    public Text goldText;

    void Awake()
    {
        Instance = this;
    }
}
