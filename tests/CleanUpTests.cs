/*
 * Plays a clean-up round with two debris bits, driven by touch and time, and checks the countdown
 * text, the destruction, the achievement, the printed percentage and the forest's saved waiting
 * state.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CleanUpTests
{
    TrackObjectsDestroyed round;
    Text countdown;
    GameObject cleaner;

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
        // The cleaner starts inactive; the follower activates it on the first touch, which also
        // starts the countdown and arms destruction after 0.25 s.
        cleaner = Scene.Obj("Cleaner", null, false);
        // Mask 1 << 9 is 512, which selects only layer 9, the debris bits' layer.
        var destroyer = cleaner.AddComponent<DestroyObjectsWithinRange>().Set("layerToDetect", 1 << 9)
            .Set("onDestroy", Scene.Event(round.AddToNumberDestroyed));
        Scene.Add<FollowTouchPoint>("Follower").Set("objectToActivate", cleaner).Set("onFirstTouch", Scene.Event(() =>
        {
            countdown.GetComponent<CountdownText>().StartCountdown();
            destroyer.EnableDestroyAfterTime(0.25f);
        }));
        // The forest's cleanse button sets its tool's wait rate (0.5) and plays the round for the forest.
        var games = Scene.Add<MiniGameManager>("MiniGames").Set("cleanUpMiniGame", round);
        var tool = ScriptableObject.CreateInstance<Tool>();
        tool.LoadingRate = 0.5f;
        var biome = Scene.Obj("Biome");
        biome.AddComponent<BiomeToolManager>().currentToolInfo = tool;
        var cleanse = Scene.Add<Button>("Cleanse", biome);
        var forest = Scene.Obj("Forest", biome);
        forest.AddComponent<TimeStampUnlock>();
        var unlockable = forest.AddComponent<UnlockableObject>().Set("isTimeStampUnlocked", true)
            .Set("availableForUnlockAtStart", false).Set("unlockButton", cleanse);
        cleanse.onClick.AddListener(cleanse.gameObject.AddComponent<ApplyToolWaitTimeMultiplier>().ApplyLoadRate);
        cleanse.onClick.AddListener(() => games.MakeAvailableAfterCleanUpRound(unlockable));
        Scene.Load();
        // UnityEvent calls listeners in the order they were added, so the tool's load rate is
        // applied before the forest is handed to the mini-game manager.
        cleanse.onClick.Invoke();
    }

    static void AssertForestWaits()
    {
        Assert.Equal("WaitingToBeMadeAvailable", PlayerPrefs.GetString("ForestState"));
        Assert.InRange(PlayerPrefs.GetFloat("ForestWaitTime"), 29, 30);
    }

    [Fact]
    public void CleanerSweepsAllDebrisInTime()
    {
        Build(59.6f);
        round.OnRoundFinish += percentage => { }; // a listener that stays: the round still reports once
        Assert.NotNull(GameObject.Find("Debris(Clone)"));
        // The countdown has not started yet; 59.6 s is expected to show as 0:59.
        Assert.Equal("0:59", countdown.text);

        Scene.Touch(TouchPhase.Began, Scene.Px(0.1f, 0));
        Assert.True(cleaner.activeSelf);
        Scene.Touch(TouchPhase.Stationary, Scene.Px(0.15f, 0));
        // Midway between the bits at 0 and 0.3, so 0.15 from each.
        Assert.Equal(new Vector2(0.15f, 0), (Vector2)cleaner.transform.position);
        Assert.NotNull(GameObject.Find("Bit"));
        // Half a second passes the 0.25 s delay, and both bits are expected to be gone by then.
        Scene.Seconds(0.5f);

        Assert.Null(GameObject.Find("Bit"));
        Assert.Equal(1, PlayerPrefs.GetInt("Swift Sweeper"));
        AssertForestWaits();
        round.gameObject.SetActive(false);
        // Hiding the round is expected to remove the debris clone within one frame.
        Scene.Frames(1);
        Assert.Null(GameObject.Find("Debris(Clone)"));
    }

    [Fact]
    public void TimeUpReportsTheShareCleaned()
    {
        var log = new System.IO.StringWriter();
        // Captures standard output, where print writes, so the reported percentage can be read.
        System.Console.SetOut(log);
        Build(2);
        Scene.Seconds(1);
        // Still 0:02 after a second, because the countdown only starts on the first touch.
        Assert.Equal("0:02", countdown.text);

        Scene.Touch(TouchPhase.Began, Scene.Px(-0.45f, 0));
        Scene.Seconds(1);
        // The forest is only set waiting once time runs out.
        Assert.False(PlayerPrefs.HasKey("ForestState"));
        Scene.Seconds(1);

        Assert.Equal("0:00", countdown.text);
        // One of the two bits (maxObjects 2) was cleaned, so 1/2 gives 50.
        Assert.Contains("PERCENTAGE CLEANED: 50", log.ToString());
        AssertForestWaits();
        Assert.Equal(0, PlayerPrefs.GetInt("Swift Sweeper"));
    }
}
