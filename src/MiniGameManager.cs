using System;
using UnityEngine;

/// <summary>
/// Holds the wait-time multiplier picked in the menus and the scene's shot and clean-up mini-games.
/// When a round played for an unlockable finishes, it starts that unlockable's timer: waitTime
/// times LoadRate seconds.
/// </summary>
public class MiniGameManager : MonoBehaviour
{
    public static MiniGameManager Instance { get; private set; }

    public float LoadRate;

    public LimitedShotGameManager currentShotMiniGame;

    [SerializeField] private TrackObjectsDestroyed cleanUpMiniGame;

    [SerializeField]
    [Tooltip("Seconds of wait that LoadRate multiplies")]
    private float waitTime = 60;

    private UnlockableObject currentUnlockable;

    void Awake()
    {
        Instance = this;
    }

    public void UnlockAfterShotRound(UnlockableObject unlockable)
    {
        currentUnlockable = unlockable;
        currentShotMiniGame.OnRoundFinish += HandleShotRoundFinish;
    }

    public void MakeAvailableAfterCleanUpRound(UnlockableObject unlockable)
    {
        currentUnlockable = unlockable;
        cleanUpMiniGame.OnRoundFinish += HandleCleanUpRoundFinish;
    }

    // Each handler unsubscribes first, so a round reports once.
    private void HandleShotRoundFinish(float score)
    {
        currentShotMiniGame.OnRoundFinish -= HandleShotRoundFinish;
        float wait = waitTime * LoadRate;
        currentUnlockable.SetUnlockTimeStamp(DateTime.Now.AddSeconds(wait), wait);
    }

    private void HandleCleanUpRoundFinish(float percentage)
    {
        cleanUpMiniGame.OnRoundFinish -= HandleCleanUpRoundFinish;
        currentUnlockable.SetAvailableTimeStamp(DateTime.Now.AddSeconds(waitTime * LoadRate));
    }
}
