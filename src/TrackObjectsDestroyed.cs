/*
 * Runs one clean-up round: enabling spawns a copy of the objectsToDestroy prefab and zeroes the
 * count, and disabling destroys that copy. Other code calls AddToNumberDestroyed for each object
 * cleared. Reaching maxObjects ends the round at 100 percent, while CalculatePercentageDestroyed
 * reports a partial score, e.g. 45 of 60 gives 75. Both report through OnRoundFinish.
 */
using UnityEngine;

public class TrackObjectsDestroyed : MonoBehaviour {
    [SerializeField] private GameObject objectsToDestroy;

    public event Round OnRoundFinish;

    private float currentNumberDestroyed;
    private GameObject currentObjects;
    private bool hasReportedAllDestroyed;

    [SerializeField] private float maxObjects = 60;

    public void AddToNumberDestroyed() {
        currentNumberDestroyed++;
    }

    private void OnEnable() {
        currentNumberDestroyed = 0;
        hasReportedAllDestroyed = false;

        currentObjects = Instantiate<GameObject>(objectsToDestroy, transform.position, objectsToDestroy.transform.rotation);
    }

    private void OnDisable() {
        Destroy(currentObjects);
    }

    private void Update() {
        // The counts are floats, so this check needs an exact match with maxObjects.
        // OnRoundFinish(100) fires once a round, on the first frame at max with a listener attached.
        if (currentNumberDestroyed == maxObjects && !hasReportedAllDestroyed) {
            if (OnRoundFinish != null) {
                hasReportedAllDestroyed = true;
                // The achievement needs at least one unit of time left on the child CountdownText.
                if (this.GetComponentInChildren<CountdownText>().currentTime >= 1) {
                    AchievementManager.Instance.IncrementAchievement("Swift Sweeper");
                }
                OnRoundFinish(100);
            }
        }
    }

    public void CalculatePercentageDestroyed() {
        float percentageDestroyed = (currentNumberDestroyed / maxObjects) * 100;

        // Without a listener the percentage is only printed.
        if (OnRoundFinish != null) {
            OnRoundFinish(percentageDestroyed);
        }

        print("PERCENTAGE CLEANED: " + percentageDestroyed);
    }

    public delegate void Round(float percentage);
}
