using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CleanUpTests
{
    TrackObjectsDestroyed round;
    Text countdown;
    GameObject cleaner;
    float finished = -1;

    /// <summary>A round with two bits of debris on layer 9, 0.3 apart, a countdown and a cleaner that follows the finger.</summary>
    void Build(float startTime)
    {
        Scene.New();
        Scene.Add<TouchInputManager>("Input");
        Scene.Add<AchievementManager>("Achievements");
        var debris = Scene.Prefab("Debris");
        foreach (var x in new[] { 0f, 0.3f })
        {
            var bit = new GameObject("Bit") { layer = 9 };
            bit.transform.SetParent(debris.transform);
            bit.transform.position = new Vector2(x, 0);
            bit.AddComponent<CircleCollider2D>().radius = 0.1f;
        }
        round = Scene.Add<TrackObjectsDestroyed>("Round").Set("objectsToDestroy", debris).Set("maxObjects", 2);
        countdown = Scene.Add<Text>("Countdown", round.gameObject);
        countdown.gameObject.AddComponent<CountdownText>().Set("startTime", startTime)
            .Set("onTimeEnd", Scene.Event(round.CalculatePercentageDestroyed));
        cleaner = Scene.Obj("Cleaner", null, false);
        var destroyer = cleaner.AddComponent<DestroyObjectsWithinRange>().Set("layerToDetect", 1 << 9)
            .Set("onDestroy", Scene.Event(round.AddToNumberDestroyed));
        Scene.Add<FollowTouchPoint>("Follower").Set("objectToActivate", cleaner).Set("onFirstTouch", Scene.Event(() =>
        {
            countdown.GetComponent<CountdownText>().StartCountdown();
            destroyer.EnableDestroyAfterTime(0.25f);
        }));
        round.OnRoundFinish += percentage =>
        {
            finished = percentage;
            round.gameObject.SetActive(false);
        };
        Scene.Load();
    }

    [Fact]
    public void CleanerSweepsAllDebrisInTime()
    {
        Build(65);
        Assert.NotNull(GameObject.Find("Debris(Clone)"));
        Assert.Equal("1:05", countdown.text);

        Scene.Touch(TouchPhase.Began, Scene.Px(0.1f, 0));
        Assert.True(cleaner.activeSelf);
        Scene.Touch(TouchPhase.Stationary, Scene.Px(0.15f, 0));
        Assert.Equal(new Vector2(0.15f, 0), (Vector2)cleaner.transform.position);
        Assert.NotNull(GameObject.Find("Bit"));
        Scene.Seconds(0.5f);

        Assert.Null(GameObject.Find("Bit"));
        Assert.Equal(100, finished);
        Assert.Equal(1, PlayerPrefs.GetInt("Swift Sweeper"));
        Assert.Null(GameObject.Find("Debris(Clone)"));
    }

    [Fact]
    public void TimeUpReportsTheShareCleaned()
    {
        Build(2);
        Scene.Seconds(1);
        Assert.Equal("0:02", countdown.text);

        Scene.Touch(TouchPhase.Began, Scene.Px(-0.45f, 0));
        Scene.Seconds(1);
        Assert.Equal("0:01", countdown.text);
        Assert.Equal(-1, finished);
        Scene.Seconds(1);

        Assert.Equal(50, finished);
        Assert.Equal(0, PlayerPrefs.GetInt("Swift Sweeper"));
    }
}
