/*
 * Builds a three-planet ring and checks that a swipe turns it to the next planet, that focus
 * drives scale, PlayerPrefs and activation, and that a saved planet and facing are focused again
 * after a reload.
 */
using UnityEngine;
using Xunit;

public class CarouselTests
{
    /// <summary>
    /// Name of the last planet whose onBecameFocused event fired; each Carousel call wires new
    /// events that overwrite it.
    /// </summary>
    string focused = "";

    /// <summary>Three planets on a ring of radius 3; each one's direction is where the ring faces when it is in focus.</summary>
    RadialContainer Carousel()
    {
        Scene.New();
        Scene.Add<TouchInputManager>("Input");
        var ring = Scene.Obj("Planets");
        var nodes = new TransformNode[3];
        for (int i = 0; i < 3; i++)
        {
            var name = new[] { "Kalu", "Bora", "Cera" }[i];
            var planet = Scene.Obj(name, ring);
            nodes[i] = planet.AddComponent<TransformNode>().Set("onBecameFocused", Scene.Event(() => focused = name));
            nodes[i].Scaler = planet.AddComponent<ScaleToTargetScale>();
            // Planet i faces the base direction rotated by -120·i degrees about z, so Kalu keeps
            // (-0.435, 0.9) normalised, Bora is turned -120° and Cera -240°.
            nodes[i].targetDirectionToCenter = Quaternion.AngleAxis(-120 * i, Vector3.forward) * new Vector3(-0.435f, 0.9f).normalized;
        }
        for (int i = 0; i < 3; i++)
        {
            // Left is the next planet and right the one before, wrapping mod 3: for Kalu (0), left
            // is Bora (1) and right is Cera (2).
            nodes[i].LeftTransform = nodes[(i + 1) % 3];
            nodes[i].RightTransorm = nodes[(i + 2) % 3];
        }
        return ring.AddComponent<RadialContainer>().Set("radius", 3).Set("transforms", nodes).Set("focusedScale", new Vector2(1.5f, 1.5f))
            .Set("rotatesWithInputSwipe", true).Set("minViewportYToRotate", 0);
    }

    [Fact]
    public void SwipeTurnsTheRingToTheNextPlanet()
    {
        var ring = Carousel();
        Scene.Load();
        var kalu = GameObject.Find("Kalu").transform;
        var bora = GameObject.Find("Bora").transform;
        Assert.Equal(3, Vector2.Distance(kalu.position, ring.transform.position), 3);
        Assert.Equal(3, Vector2.Distance(bora.position, ring.transform.position), 3);
        Scene.Seconds(2);
        Assert.Equal("Kalu", focused);
        Assert.Equal(1.5f, kalu.localScale.x, 1);

        Scene.Swipe(new Vector2(-1, -2), new Vector2(1, -2));
        // The turn is expected to take longer than 4 s but to finish within 8 s.
        Scene.Seconds(4);
        Assert.Equal("Kalu", focused);
        Scene.Seconds(4);
        Assert.Equal("Bora", focused);
        Assert.Equal("Bora", PlayerPrefs.GetString("CurrentFocusedPlanet"));
        Assert.Equal(1, kalu.localScale.x, 1);
        Assert.Equal(1.5f, bora.localScale.x, 1);
        // Once focused, Bora's right axis is expected to match world right.
        Assert.Equal(Vector3.right, bora.right);

        ring.DisableTransformsExceptFocused();
        Assert.Equal((false, true), (kalu.gameObject.activeSelf, bora.gameObject.activeSelf));
        ring.EnableAllTransforms();
        Assert.True(kalu.gameObject.activeSelf);

        // Hidden and shown again, the ring still turns with a swipe.
        ring.gameObject.SetActive(false);
        ring.gameObject.SetActive(true);
        Scene.Swipe(new Vector2(-1, -2), new Vector2(1, -2));
        Scene.Seconds(8);
        Assert.Equal("Cera", focused);
    }

    [Fact]
    public void SavedPlanetIsFocusedOnTheNextLoad()
    {
        Carousel();
        PlayerPrefs.SetString("CurrentFocusedPlanet", "Cera");
        // Cera's own direction (i = 2), stored as the saved facing so the ring starts turned
        // toward her.
        var facing = Quaternion.AngleAxis(-240, Vector3.forward) * new Vector3(-0.435f, 0.9f).normalized;
        PlayerPrefs.SetFloat("CurrentFocusedPlanetRotationX", facing.x);
        PlayerPrefs.SetFloat("CurrentFocusedPlanetRotationY", facing.y);
        Scene.Load();
        Scene.Seconds(2);

        Assert.Equal("Cera", focused);
        Assert.Equal(1.5f, GameObject.Find("Cera").transform.localScale.x, 1);
    }
}
