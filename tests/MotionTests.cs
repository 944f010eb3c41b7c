/*
 * Builds small movers from the motion and effect scripts, advances time in 0.125-second frames and
 * checks each mover's position, rotation, scale, light intensity or pitch. Each test builds fresh
 * objects, so the tests share no state.
 */
using EpicToonFX;
using UnityEngine;
using Xunit;

public class MotionTests
{
    [Fact]
    public void MoversWanderBobRotateAndShrink()
    {
        Scene.New();
        var wanderer = Scene.Obj("Fish").AddComponent<Wander>().Set("maxDistanceFromStart", 0.5f).Set("maxMoveSpeed", 0.2f);
        var bob = Scene.Obj("Buoy").AddComponent<MoveUpAndDown>();
        var spinner = Scene.Obj("Spinner").AddComponent<RotateOverTime>().Set("rotateAboutZ", true);
        var shrinker = Scene.Obj("Arrow").AddComponent<Rigidbody2D>();
        shrinker.velocity = new Vector2(6, 0);
        shrinker.gameObject.AddComponent<ScaleDownWithDistanceFromStart>();
        Scene.Load();

        // Half a second is 4 frames. In that time the spinner turns 25 degrees (50 a second), and
        // the shrinker travels 6 × 0.5 = 3 units, at which point its scale reads 0.25.
        Scene.Seconds(0.5f);
        Assert.Equal(25, spinner.transform.eulerAngles.z, 3);
        Assert.Equal(0.25f, shrinker.transform.localScale.x, 3);
        Assert.NotEqual(0, bob.transform.position.y);
        Assert.Equal(0, bob.transform.position.x);
        Scene.Seconds(0.5f);
        Assert.Equal(50, spinner.transform.eulerAngles.z, 3);

        float farthest = 0;
        // 200 frames is 25 seconds. The fish must move a little but stay near its 0.5 limit, and
        // its x scale may flip but keeps a magnitude of 1. The buoy stays within 0.2 of its start.
        for (int i = 0; i < 200; i++)
        {
            Scene.Frames(1);
            farthest = System.Math.Max(farthest, wanderer.transform.position.magnitude);
            Assert.Equal(1, System.Math.Abs(wanderer.transform.localScale.x));
            Assert.InRange(bob.transform.position.y, -0.2f, 0.2f);
        }
        Assert.InRange(farthest, 0.01f, 0.7f);
    }

    [Fact]
    public void ScalerEasesToItsTargetAndBack()
    {
        Scene.New();
        var scaler = Scene.Obj("Planet").AddComponent<ScaleToTargetScale>();
        Scene.Load();
        Scene.Frames(1);

        scaler.ScaleToTarget(2f);
        Assert.False(scaler.DoneScaling);
        // Asked for 5 while still easing to 2, the scaler keeps its target of 2, as the assertion
        // after two seconds shows.
        scaler.ScaleToTarget(5f);
        Scene.Seconds(2);
        Assert.True(scaler.DoneScaling);
        Assert.Equal(2, scaler.transform.localScale.x, 1);

        scaler.RevertToOriginalScale();
        Scene.Seconds(2);
        Assert.Equal(1, scaler.transform.localScale.x, 1);
        scaler.SetScaleImmidiate(3);
        Assert.Equal(3, scaler.transform.localScale.y);
    }

    [Fact]
    public void LightFadesOutAndPitchIsRandomised()
    {
        Scene.New();
        var light = Scene.Obj("Flash").AddComponent<Light>();
        light.intensity = 2;
        light.gameObject.AddComponent<ETFXLightFade>().life = 0.5f;
        var source = Scene.Obj("Boom").AddComponent<AudioSource>();
        source.gameObject.AddComponent<ETFXPitchRandomizer>();
        Scene.Load();

        // Two frames are 0.25 s, half the light's life, and the intensity is half of 2. Two more
        // frames end its life, and the Light component is gone.
        Scene.Frames(2);
        Assert.Equal(1, light.intensity, 3);
        Assert.InRange(source.pitch, 0.9f, 1.1f);
        // A pitch of exactly 1 would mean it was left at its default.
        Assert.NotEqual(1, source.pitch);
        Scene.Frames(2);
        Assert.Null(light.GetComponent<Light>());
    }
}
