using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Builds a scene on the engine's stand-in as a scene file would hold it, and plays it as a player would.
/// </summary>
static class Scene
{
    public const float Frame = 0.125f;
    static GameObject root;

    /// <summary>Starts afresh with a camera at the origin; objects are built inactive until Load.</summary>
    public static void New()
    {
        Host.Reset();
        root = new GameObject("Scene");
        root.SetActive(false);
        Add<Camera>("Main Camera").transform.position = new Vector3(0, 0, -10);
    }

    public static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent((parent ?? root).transform);
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(string name, GameObject parent = null) where T : Component => Obj(name, parent).AddComponent<T>();

    public static GameObject Prefab(string name) => Host.MakePrefab(new GameObject(name));

    /// <summary>A UnityEvent wired to a call, as the Inspector wires it.</summary>
    public static UnityEvent Event(UnityAction call)
    {
        var e = new UnityEvent();
        e.AddListener(call);
        return e;
    }

    public static Sprite Art(string name) => Resources.Load<Sprite>(name);

    /// <summary>The scene loads: Awake and OnEnable run.</summary>
    public static void Load() => root.SetActive(true);

    public static void Frames(int count, float deltaTime = Frame)
    {
        for (int i = 0; i < count; i++) Host.Step(deltaTime);
    }

    public static void Seconds(float seconds) => Frames(Mathf.CeilToInt(seconds / Frame));

    /// <summary>The pixel where a world point shows on the 1080 x 1920 screen of a camera of size 5.</summary>
    public static Vector2 Px(float x, float y) => new Vector2(540 + x * 192, 960 + y * 192);

    public static void Touch(TouchPhase phase, params Vector2[] pixels)
    {
        Host.SetTouches(System.Array.ConvertAll(pixels, p => new Touch(p, phase)));
        Frames(1);
    }

    public static void Lift()
    {
        Host.SetTouches();
        Frames(1);
    }

    /// <summary>One finger from a world point to another: begins, moves, ends, lifts.</summary>
    public static void Swipe(Vector2 from, Vector2 to)
    {
        Touch(TouchPhase.Began, Px(from.x, from.y));
        Touch(TouchPhase.Moved, Px(to.x, to.y));
        Touch(TouchPhase.Ended, Px(to.x, to.y));
        Lift();
    }
}
