/*
 * Checks small helper behaviours, one test each: button sounds, saved flags and one-time enabling,
 * a one-shot prompt, scene loading, and events fired by delay, key, timer, activation and
 * self-destruction.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class HelperTests
{
    [Fact]
    public void ButtonsPlayRandomSoundsWhileEnabled()
    {
        Scene.New();
        var source = Scene.Obj("Sounds").AddComponent<AudioSource>();
        var back = new AudioClip { name = "back" };
        var click = new AudioClip { name = "click" };
        // With one clip per list, the clip that gets picked is known in advance.
        source.gameObject.AddComponent<SoundEffectsManager>().Set("backSounds", new[] { back }).Set("genericButtonSounds", new[] { click });
        var backButton = Scene.Add<Button>("Back");
        backButton.gameObject.AddComponent<PlayBackButtonSound>();
        var button = Scene.Add<Button>("Play");
        button.gameObject.AddComponent<PlayGenericButtonSound>();
        Scene.Load();

        backButton.onClick.Invoke();
        Assert.Equal("back", source.clip.name);
        button.onClick.Invoke();
        Assert.Equal("click", source.clip.name);

        // An inactive back button's listener plays nothing, so the last clip stays click.
        backButton.gameObject.SetActive(false);
        backButton.onClick.Invoke();
        Assert.Equal("click", source.clip.name);
    }

    [Fact]
    public void SavedFlagsAreSetCheckedClearedAndEnableOnce()
    {
        Scene.New();
        string seen = "";
        var flags = Scene.Obj("Flags").AddComponent<PlayerPrefBoolManager>()
            .Set("onBoolTrueWhenChecked", Scene.Event(() => seen += "T")).Set("onBoolFalseWhenChecked", Scene.Event(() => seen += "F"));
        var clear = flags.gameObject.AddComponent<ClearPlayerPrefs>();
        var node = Scene.Obj("Fox").AddComponent<UnlockableObject>();
        var welcome = Scene.Obj("Welcome", null, false);
        var once = Scene.Obj("Hint", node.gameObject).AddComponent<EnableOnce>().Set("objectToEnable", welcome);
        Scene.Load();

        // An unset flag counts as false, so the first check gives F, then T after setting it and F
        // after clearing it.
        flags.CheckPlayerPref("Tutorial");
        flags.SetPlayerPrefToTrue("Tutorial");
        flags.CheckPlayerPref("Tutorial");
        flags.SetPlayerPrefToFalse("Tutorial");
        flags.CheckPlayerPref("Tutorial");
        Assert.Equal("FTF", seen);

        once.Enable();
        Assert.True(welcome.activeSelf);
        welcome.SetActive(false);
        // The once-only use is already spent, so a second Enable leaves the hidden object hidden.
        once.Enable();
        Assert.False(welcome.activeSelf);

        // Clearing PlayerPrefs resets the once-only state, so Enable works again, and a flag that
        // was set true reads false afterward.
        clear.ResetPlayerPrefs();
        once.Enable();
        Assert.True(welcome.activeSelf);
        flags.SetPlayerPrefToTrue("Tutorial");
        clear.ResetPlayerPrefs();
        flags.CheckPlayerPref("Tutorial");
        Assert.Equal("FTFF", seen);
    }

    [Fact]
    public void TutorialPromptSpawnsOnTheFirstClickOnly()
    {
        Scene.New();
        var button = Scene.Add<Button>("Unlockables");
        button.gameObject.AddComponent<SpawnUnlockablesTutorialCanvas>();
        Scene.Load();

        button.onClick.Invoke();
        var prompt = GameObject.Find("UnlockablesPromptCanvas(Clone)");
        Assert.NotNull(prompt);
        Object.Destroy(prompt);
        // Destruction is deferred; after one frame the prompt is gone, and the second click is
        // expected to spawn none.
        Scene.Frames(1);
        button.onClick.Invoke();
        Assert.Null(GameObject.Find("UnlockablesPromptCanvas(Clone)"));
    }

    [Fact]
    public void SceneLoaderLoadsNamedAndTargetScenes()
    {
        Scene.New();
        var loader = Scene.Obj("Loader").AddComponent<SceneLoader>();
        Scene.Load();

        // With no target set, loading the target leaves the active scene's name null.
        loader.LoadTargetScene();
        Assert.Null(SceneManager.GetActiveScene().name);
        loader.LoadScene("Menu");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        loader.SetTargetScene("RingToss");
        loader.LoadTargetScene();
        Assert.Equal("RingToss", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EventHelpersFireOnTheirCues()
    {
        Scene.New();
        string seen = "";
        var delayed = Scene.Obj("Delayed").AddComponent<InvokeUnityEvent>().Set("unityEvent", Scene.Event(() => seen += "d"));
        Scene.Obj("Ticker").AddComponent<InvokeUnityEveryTimeIncrement>().Set("unityEvent", Scene.Event(() => seen += "t"));
        var panel = Scene.Obj("Panel");
        panel.AddComponent<OnEnableInvokeUnityEvent>().Set("unityEvent", Scene.Event(() => seen += "+"));
        panel.AddComponent<OnDisableInvokeUnityEvent>().Set("unityEvent", Scene.Event(() => seen += "-"));
        Scene.Obj("Keys").AddComponent<AnyKeyEvent>().Set("onKeyPress", Scene.Event(() => seen += "k")).Set("executeOnlyOnce", true);
        var toggler = Scene.Obj("Toggler").AddComponent<SetObjectActive>().Set("objectsToDisable", new[] { panel });
        var doomed = Scene.Obj("Doomed").AddComponent<DestroySelf>();
        Scene.Load();

        delayed.InvokeAfterDelay(0.2f);
        Scene.Frames(2);
        // OnEnable fired the + at load; two frames are expected to cover the 0.2 s delay for d.
        Assert.Equal("+d", seen);
        Host.SetAnyKeyDown(true);
        // The key stays down for two frames, but executeOnlyOnce yields a single k.
        Scene.Frames(2);
        Assert.Equal("+dk", seen);
        Host.SetAnyKeyDown(false);
        Scene.Seconds(0.75f);
        // The ticker's first t is expected within the extra 0.75 s.
        Assert.Equal("+dkt", seen);
        toggler.DisableAll();
        toggler.EnableAll();
        // Disabling and then enabling the panel fires its OnDisable and OnEnable events, giving -
        // then +.
        Assert.Equal("+dkt-+", seen);
        Assert.Equal(panel, GameObject.Find("Panel"));

        doomed.DestroyObject();
        // DestroySelf's object survives until the next frame, because destruction is deferred.
        Assert.NotNull(GameObject.Find("Doomed"));
        Scene.Frames(1);
        Assert.Null(GameObject.Find("Doomed"));
    }
}
