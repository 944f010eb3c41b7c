using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The end screen of a planet's shot round.
/// </summary>
public class ScoreCanvas : MonoBehaviour
{
    public static ScoreCanvas Instance { get; private set; }

    public Text scoreText;
    public Text goldText;
    public Text nameText;
    public Image image;

    void Awake()
    {
        Instance = this;
    }
}
