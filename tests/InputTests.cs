/*
 * Drives TouchInputManager through simulated touch frames and checks its static events and
 * positions, and checks SwipeEvents against them. Listen adds or removes five counting handlers on
 * the manager's static events. Those events outlive a scene, so each test that subscribes also
 * unsubscribes before it ends. The counters are instance fields, and xUnit builds a new test-class
 * instance per test, so every test starts them at zero.
 */
using UnityEngine;
using Xunit;

public class InputTests
{
    /// <summary>
    /// Each counter goes up by one per raise of its event while Listen(true) is in effect.
    /// </summary>
    int starts, drags, releases, pinches, pinchReleases;

    void Count() => starts++;
    void CountDrag() => drags++;
    void CountRelease() => releases++;
    void CountPinch() => pinches++;
    void CountPinchRelease() => pinchReleases++;

    /// <summary>
    /// Subscribing twice without an unsubscribe between would double every count, so each test
    /// pairs true with false.
    /// </summary>
    void Listen(bool on)
    {
        if (on)
        {
            TouchInputManager.OnSingleTouchStart += Count;
            TouchInputManager.OnSingleTouchDrag += CountDrag;
            TouchInputManager.OnSingleTouchDragRelease += CountRelease;
            TouchInputManager.OnDoubleTouchStart += CountPinch;
            TouchInputManager.OnDoubleTouchRelease += CountPinchRelease;
            return;
        }
        TouchInputManager.OnSingleTouchStart -= Count;
        TouchInputManager.OnSingleTouchDrag -= CountDrag;
        TouchInputManager.OnSingleTouchDragRelease -= CountRelease;
        TouchInputManager.OnDoubleTouchStart -= CountPinch;
        TouchInputManager.OnDoubleTouchRelease -= CountPinchRelease;
    }

    [Fact]
    public void TouchesRaiseStartDragReleaseAndPinch()
    {
        Scene.New();
        Scene.Add<TouchInputManager>("Input");
        Scene.Load();
        Listen(true);

        // Px(1, -2) is pixel (540 + 192, 960 - 384) = (732, 576). So the world position reads back
        // as (1, -2) and the viewport position as 732/1080 by 576/1920.
        Scene.Touch(TouchPhase.Began, Scene.Px(1, -2));
        Assert.Equal(1, starts);
        Assert.Equal(new Vector2(1, -2), TouchInputManager.CurrentTouchPositionWorldSpace);
        Assert.Equal(new Vector2(732f / 1080, 576f / 1920), TouchInputManager.CurrentTouchPositionViewportSpace);

        // Moving to world (1, 0) is a 2-unit drag straight up, which gives a direction of up and
        // an amount of 2.
        Scene.Touch(TouchPhase.Moved, Scene.Px(1, 0));
        Assert.Equal(1, drags);
        Assert.Equal(Vector2.up, TouchInputManager.CurrentDragDirection);
        Assert.Equal(2, TouchInputManager.CurrentDragAmountWorldSpace, 3);
        Scene.Touch(TouchPhase.Ended, Scene.Px(1, 0));
        Assert.Equal(1, releases);

        // A tap moves less than minDragDistance: no drag, no release.
        Scene.Lift();
        // 30 pixels is about 0.16 world units at 192 pixels per unit.
        Scene.Touch(TouchPhase.Began, new Vector2(500, 500));
        Scene.Touch(TouchPhase.Moved, new Vector2(530, 500));
        Scene.Touch(TouchPhase.Ended, new Vector2(530, 500));
        Assert.Equal((1, 1), (drags, releases));

        // Two fingers down at once start a pinch. Its midpoint is the average of (100, 200) and
        // (300, 400).
        Scene.Touch(TouchPhase.Began, new Vector2(100, 200), new Vector2(300, 400));
        Assert.Equal(1, pinches);
        Assert.Equal(new Vector2(200, 300), TouchInputManager.CurrentZoomMidPosition);
        // The gap between the fingers doubles, from about 283 to about 566 pixels, and the amount
        // reads 2. The midpoint moves to (300, 400).
        Scene.Touch(TouchPhase.Moved, new Vector2(100, 200), new Vector2(500, 600));
        Assert.Equal(2, TouchInputManager.CurrentZoomAmount, 3);
        Assert.Equal(new Vector2(300, 400), TouchInputManager.CurrentZoomMidPosition);
        Assert.Equal(0, pinchReleases);
        // The pinch release fires when the fingers lift, not while they move.
        Scene.Lift();
        Assert.Equal(1, pinchReleases);
        Listen(false);
    }

    [Fact]
    public void CancelledDragLeavesNoReleaseForTheNextTap()
    {
        Scene.New();
        Scene.Add<TouchInputManager>("Input");
        Scene.Load();
        Listen(true);

        Scene.Touch(TouchPhase.Began, new Vector2(500, 500));
        Scene.Touch(TouchPhase.Moved, new Vector2(500, 800));
        // The drag is cancelled, not ended, so no release fires. The later tap must not fire the
        // pending release either.
        Scene.Touch(TouchPhase.Canceled, new Vector2(500, 800));
        Scene.Lift();
        Scene.Touch(TouchPhase.Began, new Vector2(500, 500));
        Scene.Touch(TouchPhase.Ended, new Vector2(500, 500));
        Listen(false);

        Assert.Equal(1, drags);
        Assert.Equal(0, releases);
    }

    [Fact]
    public void SwipesInTheBandFireRightOrLeft()
    {
        Scene.New();
        Scene.Add<TouchInputManager>("Input");
        var swipes = Scene.Add<SwipeEvents>("Swipes");
        string seen = "";
        swipes.Set("onRightSwipe", Scene.Event(() => seen += "R")).Set("onLeftSwipe", Scene.Event(() => seen += "L"));
        Scene.Load();

        // Both swipes run 2 units along world y = -3. The order of the letters shows that right
        // fired before left.
        Scene.Swipe(new Vector2(-1, -3), new Vector2(1, -3));
        Scene.Swipe(new Vector2(1, -3), new Vector2(-1, -3));
        // The upper half of the screen lies outside the default band.
        Scene.Swipe(new Vector2(-1, 3), new Vector2(1, 3));

        Assert.Equal("RL", seen);
    }
}
