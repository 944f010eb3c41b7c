/*
 * Tests pinch zoom: ScaleWithZoom scales the map from two-touch input, and its events drive the
 * CanvasAnimManager's Idle bool, Zoom float and zoom events. A touch starting clears Idle.
 * Crossing the 1.5 scale threshold fires zoom-in, dropping below it fires zoom-out, and lifting
 * the fingers restores Idle.
 */
using UnityEngine;
using Xunit;

public class ZoomTests
{
    [Fact]
    public void PinchScalesTheMapWithinItsBoundsAndCrossesTheThreshold()
    {
        Scene.New();
        Scene.Add<TouchInputManager>("Input");
        var map = Scene.Obj("Map").transform;
        map.position = new Vector2(540, 960);
        var anim = Scene.Obj("Canvas").AddComponent<Animator>();
        string seen = "";
        var canvas = anim.gameObject.AddComponent<CanvasAnimManager>()
            .Set("onZoomInUnityEvent", Scene.Event(() => seen += "in;")).Set("onZoomOutUnityEvent", Scene.Event(() => seen += "out;"));
        Scene.Obj("Zoom").AddComponent<ScaleWithZoom>().Set("rectTransformToScale", map).Set("zoomInThresholdScale", new Vector2(1.5f, 1.5f))
            .Set("OnZoomEnabled", Scene.Event(() => canvas.SetIdle(false))).Set("OnZoomDisabled", Scene.Event(() => canvas.SetIdle(true)))
            .Set("OnZoomInThresholdReached", Scene.Event(() =>
            {
                canvas.SetZoomFloat(1);
                canvas.InvokeOnZoomIn();
            }))
            .Set("OnZoomInThresholdRescinded", Scene.Event(() =>
            {
                canvas.SetZoomFloat(0);
                canvas.RestartAnim();
                canvas.InvokeOnZoomOut();
            }));
        Scene.Load();

        // The fingers start 200 pixels apart.
        Scene.Touch(TouchPhase.Began, new Vector2(640, 960), new Vector2(840, 960));
        Assert.False(anim.GetBool("Idle"));
        // At 400 apart, twenty repeated moves settle the scale at 400/200 = 2, past the 1.5
        // threshold.
        for (int i = 0; i < 20; i++) Scene.Touch(TouchPhase.Moved, new Vector2(540, 960), new Vector2(940, 960));
        Assert.Equal(2, map.localScale.x, 2);
        Assert.True(map.position.x < 500);
        Assert.Equal(("in;", 1f), (seen, anim.GetFloat("Zoom")));

        // Past five times the start scale the map stops scaling.
        Scene.Touch(TouchPhase.Moved, new Vector2(540, 960), new Vector2(1740, 960));
        Assert.Equal(2, map.localScale.x, 2);

        // At 240 apart the scale settles at 240/200 = 1.2. That is below 1.5, so zoom-out fires,
        // the Zoom float returns to 0 and the animator stays enabled.
        for (int i = 0; i < 20; i++) Scene.Touch(TouchPhase.Moved, new Vector2(600, 960), new Vector2(840, 960));
        Assert.Equal(1.2f, map.localScale.x, 2);
        Assert.Equal(("in;out;", 0f, true), (seen, anim.GetFloat("Zoom"), anim.enabled));
        Scene.Lift();
        Assert.True(anim.GetBool("Idle"));
    }
}
