/*
 * Tests a chain of tiered unlockable nodes that run on real-time timers. Each test builds a fresh
 * scene through the Scene helper, wires fields by name with Set, loads the scene, then advances
 * frames or time. It then checks the fired events, the state saved to PlayerPrefs, the build
 * icons, the coin balance and the planet and biome UI. Build must run before Node, because Node
 * reads the buildIcon and icons fields that Build fills. The shared seen string logs every node
 * event in order, so assertions compare the exact concatenation.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UnlockTests
{
    /// <summary>
    /// Prefab handed to every node as its build icon; its ImageFill gets three child Images in
    /// Build.
    /// </summary>
    GameObject buildIcon;
    VerticalLayoutGroup icons;
    /// <summary>
    /// Appended to by each node's unlock, available and not-available events; asserted whole, so
    /// event order matters.
    /// </summary>
    string seen = "";

    /// <summary>
    /// Starts a new scene with a CoinManager, builds the icon prefab and adds the layout group that
    /// every node uses as its build icon group.
    /// </summary>
    void Build()
    {
        Scene.New();
        Scene.Add<CoinManager>("Coins");
        buildIcon = Scene.Prefab("BuildIcon");
        var fill = buildIcon.AddComponent<ImageFill>();
        // Each name serves both as the child object's name and as the ImageFill field that
        // receives its Image.
        foreach (var field in new[] { "buildIconImage", "buildIconBackground", "lockedIcon" })
        {
            var image = new GameObject(field);
            image.transform.SetParent(buildIcon.transform);
            fill.Set(field, image.AddComponent<Image>());
        }
        icons = Scene.Add<VerticalLayoutGroup>("BuildIcons");
    }

    /// <summary>A node of the unlock chain on a real-time timer, with its button, countdown text and events.</summary>
    UnlockableObject Node(string name, GameObject parent, UnlockableObject higher, params UnlockableObject[] lower)
    {
        // The TimeStampUnlock component goes on the same object as the UnlockableObject that Set
        // configures.
        var go = Scene.Obj(name, parent);
        go.AddComponent<TimeStampUnlock>();
        return go.AddComponent<UnlockableObject>().Set("higherTierUnlockable", higher).Set("lowerTierUnlockables", lower)
            .Set("isTimeStampUnlocked", true).Set("unlockButton", Scene.Add<Button>("Button", go))
            .Set("timeCountdownText", Scene.Add<Text>("Time", go)).Set("addsBuildIcons", true)
            .Set("buildIcon", buildIcon).Set("buildIconGroup", icons)
            .Set("onUnlockUnityEvent", Scene.Event(() => seen += name + " unlocked;"))
            .Set("onNotAvailableUnityEvent", Scene.Event(() => seen += name + " not available;"))
            .Set("onAvailableUnityEvent", Scene.Event(() => seen += name + " available;"));
    }

    /// <summary>
    /// Turning the object off and on makes its disable and enable handlers run again, which the
    /// tests use to check that state is rebuilt from what was saved.
    /// </summary>
    static void Reenable(Component c)
    {
        c.gameObject.SetActive(false);
        c.gameObject.SetActive(true);
    }

    [Fact]
    public void TimedUnlockWaitsThenUnlocksAndIsSaved()
    {
        Build();
        // Children name forest as their higher tier, but forest's lower-tier list can only be set
        // after they exist.
        var forest = Node("Forest", null, null);
        var fox = Node("Fox", forest.gameObject, forest);
        var owl = Node("Owl", forest.gameObject, forest);
        forest.Set("lowerTierUnlockables", new[] { fox, owl });
        Scene.Load();
        // The identifier is the node's name followed by its parent's name; the same string
        // prefixes the saved key "FoxForestState".
        Assert.Equal("FoxForest", fox.Identifier);

        // A one-second timer spawns an icon at once; one frame later owl is unlocked and the icon
        // is gone, while forest stays locked because fox is not yet unlocked.
        owl.SetUnlockTimeStamp(DateTime.Now, 1);
        Assert.NotNull(icons.GetComponentInChildren<ImageFill>());
        Scene.Frames(1);
        Assert.True(owl.IsUnlocked);
        Assert.False(forest.IsUnlocked);
        Assert.Equal("Owl unlocked;", seen);
        Assert.Null(icons.GetComponentInChildren<ImageFill>());

        // 3725 seconds is 62 minutes 5 seconds, so the countdown reads "62:05". The fill stays
        // near zero because almost none of the time has passed.
        fox.SetUnlockTimeStamp(DateTime.Now.AddSeconds(3725), 3725);
        Scene.Frames(1);
        Assert.False(fox.unlockButton.interactable);
        Assert.Equal("WaitingToBeUnlocked", PlayerPrefs.GetString("FoxForestState"));
        Assert.StartsWith("62:0", fox.transform.Find("Time").GetComponent<Text>().text);
        Assert.InRange(icons.GetComponentInChildren<ImageFill>().buildIconImage.fillAmount, 0, 0.01f);

        var foxTime = fox.transform.Find("Time").GetComponent<Text>();
        // The text is cleared so that the later assertion proves re-enabling writes the countdown
        // again.
        foxTime.text = "";
        Reenable(owl);
        Reenable(fox);
        // Re-enabling the unlocked owl fires its unlock event a second time.
        Assert.Equal("Owl unlocked;Owl unlocked;", seen);
        Assert.StartsWith("62:0", foxTime.text);
    }

    [Fact]
    public void LastLowerTierUnlockRipplesUpAndAvailabilityWaitsForItsTime()
    {
        Build();
        // Forest starts unavailable, so loading fires only its not-available event.
        var forest = Node("Forest", null, null).Set("availableForUnlockAtStart", false);
        var fox = Node("Fox", forest.gameObject, forest);
        var owl = Node("Owl", forest.gameObject, forest);
        forest.Set("lowerTierUnlockables", new[] { fox, owl });
        int available = 0;
        forest.OnAvailable += () => available++;
        Scene.Load();
        Assert.Equal("Forest not available;", seen);

        // An availability timer spawns an icon. After two frames the node is available, its C#
        // OnAvailable has fired exactly once and the icon has been removed.
        forest.SetAvailableTimeStamp(DateTime.Now);
        Assert.NotNull(icons.GetComponentInChildren<ImageFill>());
        Scene.Frames(2);
        Assert.Equal((true, 1), (forest.IsAvailable, available));
        Assert.Null(icons.GetComponentInChildren<ImageFill>());

        // Both children unlock in the same frame. Forest unlocks only after the last of them, and
        // its Unlocked state is saved under "ForestState".
        fox.SetUnlockTimeStamp(DateTime.Now, 1);
        owl.SetUnlockTimeStamp(DateTime.Now, 1);
        Scene.Frames(1);
        Assert.EndsWith("Forest available;Fox unlocked;Owl unlocked;Forest unlocked;", seen);
        Assert.Equal("Unlocked", PlayerPrefs.GetString("ForestState"));
    }

    [Fact]
    public void UnlockedSpeciesPaysItsToolsShareOfTheCostOnce()
    {
        Build();
        // The tool pays 15 percent of the species cost. 15% of 250 is 37.5, and the balance reads
        // 38. Re-enabling after the unlock must not pay again.
        var tool = ScriptableObject.CreateInstance<Tool>();
        tool.CoinRewardPercentage = 15;
        var biome = Scene.Obj("Biome");
        biome.AddComponent<BiomeToolManager>().currentToolInfo = tool;
        var fox = Node("Fox", biome, null);
        fox.gameObject.AddComponent<AddCoinsOnSpeciesUnlock>();
        var info = ScriptableObject.CreateInstance<ShopItemInfo>();
        info.Cost = 250;
        // The shop info object is created inactive under the unlock button.
        Scene.Obj("ShopInfo", fox.unlockButton.gameObject, false).AddComponent<SetShopItemInfo>().shopItemInfo = info;
        Scene.Load();

        fox.SetUnlockTimeStamp(DateTime.Now, 1);
        Scene.Frames(1);
        Reenable(fox);

        Assert.Equal(38, CoinManager.Instance.GetBalance());
    }

    [Fact]
    public void PlanetCountsRestoredBiomesAndItsLatestSpecies()
    {
        Build();
        var planet = Scene.Obj("Kalu").AddComponent<PlanetInfo>();
        planet.planetInfo.planetName = "Kalu";
        planet.planetImage = Scene.Art("kalu");
        var forest = Node("Forest", planet.gameObject, null);
        var fox = Node("RedFox", forest.gameObject, forest);
        // Unlocking forest, which happens once its only species fox unlocks, bumps the planet's
        // restored-biome count.
        forest.Set("lowerTierUnlockables", new[] { fox }).Set("onUnlockUnityEvent", Scene.Event(planet.IncrementBiomes));
        // Desert's single lower node is never unlocked, so only one of the two biomes gets
        // restored.
        var desert = Node("Desert", planet.gameObject, null, Node("Cactus", null, null));
        planet.Set("biomes", new[] { forest, desert });
        var window = Scene.Obj("Window").AddComponent<UpdatePlanetWindow>();
        Text name = Scene.Add<Text>("Name"), biomes = Scene.Add<Text>("Biomes"), latest = Scene.Add<Text>("Latest");
        var slider = Scene.Add<Slider>("Completion");
        var image = Scene.Add<Image>("Picture");
        image.sprite = Scene.Art("blank");
        window.Set("planetText", name).Set("biomeCompletionText", biomes).Set("latestSpeciesText", latest)
            .Set("completionSlider", slider).Set("planetImage", image);
        // Each planet info update refreshes the window.
        planet.Set("onInfoUpdate", Scene.Event(() => window.UpdateWindow(planet)));
        Scene.Load();
        Assert.Equal("0/2 Biomes Restored", biomes.text);

        fox.SetUnlockTimeStamp(DateTime.Now, 1);
        Scene.Frames(1);

        // "RedFox" is shown spaced as "Red Fox". The slider is 1/2 = 0.5, and the saved name keeps
        // its leading space, which gives the double space in the label.
        Assert.Equal(("Kalu", "1/2 Biomes Restored", "Latest Species:  Red Fox", 0.5f, "kalu"),
            (name.text, biomes.text, latest.text, slider.value, image.sprite.name));
        var saved = JsonUtility.FromJson<PlanetInfoSerialized>(PlayerPrefs.GetString("Kaluinfo"));
        Assert.Equal((" Red Fox", 1), (saved.latestSpeciesString, saved.biomesComplete));
    }

    [Fact]
    public void BiomePanelShowsCompletionAndSpawnsItsPrompts()
    {
        Build();
        var planet = Scene.Obj("Kalu").AddComponent<PlanetInfo>();
        planet.planetInfo.planetName = "Kalu";
        var forest = Node("Forest", planet.gameObject, null).Set("availableForUnlockAtStart", false);
        var species = new[] { Node("Fox", forest.gameObject, forest), Node("Owl", forest.gameObject, forest), Node("Bee", forest.gameObject, forest) };
        forest.Set("lowerTierUnlockables", species);
        planet.Set("biomes", new[] { forest, Node("Desert", planet.gameObject, null) });
        var biome = Scene.Obj("ForestInfo").AddComponent<BiomeInfo>().Set("species", species);
        biome.BiomeName = "Forest";
        biome.Planet = planet;
        var panel = Scene.Obj("Panel", forest.gameObject, false).AddComponent<UpdateBiomeInfo>();
        var slider = Scene.Add<Slider>("Completion", panel.gameObject);
        Scene.Add<Image>("Background", slider.gameObject);
        Text name = Scene.Add<Text>("Name"), complete = Scene.Add<Text>("Complete"), planetName = Scene.Add<Text>("Planet"),
            restored = Scene.Add<Text>("Restored");
        var planetSlider = Scene.Add<Slider>("PlanetCompletion");
        panel.Set("biomeNameText", name).Set("completionSlider", slider).Set("completenessText", complete)
            .Set("planetName", planetName).Set("planetCompletionSlider", planetSlider).Set("planetCompletionText", restored);
        var button = Scene.Add<Button>("BiomeButton");
        button.onClick.AddListener(() => panel.UpdateInfo(biome));
        // Fox is saved as unlocked before loading, so one of three species counts as done, shown
        // as 33.3%.
        PlayerPrefs.SetString("FoxForestState", "Unlocked");
        Scene.Load();

        // Activating the panel sets the slider background sprite at once. The cleanse canvas
        // appears only after 0.25 seconds, not after one frame.
        panel.gameObject.SetActive(true);
        Assert.Equal("SliderBackground", slider.transform.Find("Background").GetComponent<Image>().sprite.name);
        Scene.Frames(1);
        Assert.Null(GameObject.Find("BiomeCleanseCanvas(Clone)"));
        Scene.Seconds(0.25f);
        Assert.NotNull(GameObject.Find("BiomeCleanseCanvas(Clone)"));

        button.onClick.Invoke();
        Assert.Equal(("Forest", "Ecosystem Completeness: 33.3%", "Kalu", "0.0% Restored"), (name.text, complete.text, planetName.text, restored.text));
        Assert.Equal(1 / 3f, slider.value, 4);

        // The first availability spawns the population prompt. Once it is destroyed, setting the
        // timestamp again spawns no new prompt.
        forest.SetAvailableTimeStamp(DateTime.Now);
        Scene.Frames(1);
        var prompt = GameObject.Find("BeginPopulationPromptCanvas(Clone)");
        Assert.NotNull(prompt);
        UnityEngine.Object.Destroy(prompt);
        forest.SetAvailableTimeStamp(DateTime.Now);
        Scene.Frames(1);
        Assert.Null(GameObject.Find("BeginPopulationPromptCanvas(Clone)"));
    }
}
