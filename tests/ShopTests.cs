/*
 * Checks the coin display and the shop flow. Buttons fill the shop and info panels from a
 * ShopItemInfo or Tool asset, buy against the coin count kept in PlayerPrefs, and set
 * MiniGameManager's LoadRate. Fox and Panel build the assets and canvases the tests share. Each
 * panel object starts inactive, so a test can see a button open it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    [Fact]
    public void CoinsShowWithThousandsSeparators()
    {
        Scene.New();
        var coins = Scene.Add<CoinManager>("Coins");
        var text = Scene.Add<Text>("CoinText");
        text.gameObject.AddComponent<DisplayCoins>();
        Scene.Load();

        // The text is checked one frame after each change, once the display has refreshed.
        Scene.Frames(1);
        Assert.Equal("0", text.text);
        coins.AddCoins(1234567);
        Scene.Frames(1);
        // 1234567 shows with a comma every three digits.
        Assert.Equal("1,234,567", text.text);
    }

    /// <summary>
    /// A species asset costing 250 coins, with a loading rate of 1.5 and no biomes listed.
    /// </summary>
    static ShopItemInfo Fox()
    {
        var info = ScriptableObject.CreateInstance<ShopItemInfo>();
        info.Name = "Fox";
        info.Sprite = Scene.Art("fox");
        info.Cost = 250;
        info.LoadingRate = 1.5f;
        return info;
    }

    /// <summary>
    /// Adds a T on an object called name, an inactive panel called name + "Panel", an Image, and
    /// one Text per entry in texts, each set on the field of that name.
    /// </summary>
    static T Panel<T>(string name, params string[] texts) where T : Component
    {
        var canvas = Scene.Obj(name).AddComponent<T>().Set("panel", Scene.Obj(name + "Panel", null, false))
            .Set("Image", Scene.Add<Image>(name + "Image"));
        foreach (var text in texts) canvas.Set(text, Scene.Add<Text>(name + text));
        return canvas;
    }

    [Fact]
    public void SpeciesButtonOpensTheShopAndBuysWhenCoinsSuffice()
    {
        Scene.New();
        Scene.Add<CoinManager>("Coins");
        int bought = 0, failed = 0;
        Scene.Add<ShopManager>("Shop").OnPurchaseFailedUnityEvent = Scene.Event(() => failed++);
        var shop = Panel<ShopCanvas>("ShopCanvas", "NameText", "ListText", "LoadingRateText", "CostValueText").Set("BuyButton", Scene.Add<Button>("Buy"));
        var button = Scene.Add<Button>("FoxButton");
        button.gameObject.AddComponent<ShopItem>().Set("onPurchaseUnityEvent", Scene.Event(() => bought++));
        var cost = Scene.Add<Text>("Cost", button.gameObject);
        button.gameObject.AddComponent<SetShopItemInfo>().shopItemInfo = Fox();
        // 300 coins cover one 250-coin purchase but not a second.
        PlayerPrefs.SetInt("Coins", 300);
        Scene.Load();
        // The cost label on the child object is filled as soon as the scene loads.
        Assert.Equal("250 Coins", cost.text);

        button.onClick.Invoke();
        Assert.True(GameObject.Find("ShopCanvasPanel").activeSelf);
        // ListText shows only its label, because the asset lists no biomes.
        Assert.Equal(("Fox", "Biomes: ", "1.5", "250", "fox"),
            (shop.NameText.text, shop.ListText.text, shop.LoadingRateText.text, shop.CostValueText.text, shop.Image.sprite.name));

        // The first buy leaves 300 - 250 = 50 coins and fires the purchase event. The second click
        // finds 50 < 250, leaves the coins alone and fires the failure event instead.
        shop.BuyButton.onClick.Invoke();
        Assert.Equal((50, 1, 0), (PlayerPrefs.GetInt("Coins"), bought, failed));
        shop.BuyButton.onClick.Invoke();
        Assert.Equal((50, 1, 1), (PlayerPrefs.GetInt("Coins"), bought, failed));
    }

    [Fact]
    public void ToolButtonsFillTheToolPanelsAndBuyTheTool()
    {
        Scene.New();
        Scene.Add<CoinManager>("Coins");
        var shop = Panel<BiomeToolShopCanvas>("ToolShop", "NameText", "CoinRewardText", "WaitRateText", "CostValueText").Set("BuyButton", Scene.Add<Button>("Buy"));
        var info = Panel<BiomeToolInfoCanvas>("ToolInfo", "NameText", "CoinRewardText", "WaitRateText");
        var tool = ScriptableObject.CreateInstance<Tool>();
        (tool.ToolName, tool.Sprite, tool.CoinRewardPercentage, tool.LoadingRate, tool.Cost) = ("Rake", Scene.Art("rake"), 12.5f, 0.75f, 400);
        var games = Scene.Add<MiniGameManager>("MiniGames");
        var biome = Scene.Obj("Biome");
        biome.AddComponent<BiomeToolManager>();
        var waitRate = Scene.Add<Button>("WaitRate", biome);
        // The listener belongs to the button's own component, so a click applies whichever tool
        // the biome's BiomeToolManager holds at that moment.
        waitRate.onClick.AddListener(waitRate.gameObject.AddComponent<ApplyToolWaitTimeMultiplier>().ApplyLoadRate);
        var rake = Scene.Obj("Rake", biome);
        var setTool = rake.AddComponent<SetBiomeTool>();
        setTool.biomeTool = tool;
        var buy = Scene.Add<Button>("BuyRake", rake);
        // Buying raises SetTool, after which the wait-rate button applies the Rake's 0.75.
        buy.gameObject.AddComponent<ShopItem>().Set("onPurchaseUnityEvent", Scene.Event(setTool.SetTool)).cost = 400;
        buy.gameObject.AddComponent<SetToolShopCanvasInfo>();
        var about = Scene.Add<Button>("AboutRake", rake);
        about.gameObject.AddComponent<SetBiomeTool>().biomeTool = tool;
        about.gameObject.AddComponent<SetBiomeToolInfo>();
        // 500 coins minus the 400 cost leaves 100.
        PlayerPrefs.SetInt("Coins", 500);
        Scene.Load();

        about.onClick.Invoke();
        Assert.True(GameObject.Find("ToolInfoPanel").activeSelf);
        // The loading rate 0.75 shows as ".8", while the reward percentage shows as 12.5.
        Assert.Equal(("Rake", "rake", "12.5", ".8"), (info.NameText.text, info.Image.sprite.name, info.CoinRewardText.text, info.WaitRateText.text));

        buy.onClick.Invoke();
        Assert.True(GameObject.Find("ToolShopPanel").activeSelf);
        Assert.Equal(("Rake", "rake", "12.5", ".8", "400"),
            (shop.NameText.text, shop.Image.sprite.name, shop.CoinRewardText.text, shop.WaitRateText.text, shop.CostValueText.text));
        shop.BuyButton.onClick.Invoke();
        Assert.Equal(100, PlayerPrefs.GetInt("Coins"));
        // This click must come after the purchase, because the rate it applies comes from the tool
        // that was just set.
        waitRate.onClick.Invoke();
        Assert.Equal(0.75f, games.LoadRate);
    }

    [Fact]
    public void ButtonsSetTheWaitTimeMultiplier()
    {
        Scene.New();
        var tool = ScriptableObject.CreateInstance<Tool>();
        tool.LoadingRate = 0.5f;
        var games = Scene.Add<MiniGameManager>("MiniGames");
        var species = Scene.Add<Button>("FoxButton");
        species.gameObject.AddComponent<ApplySpeciesWaitTimeMultiplier>();
        // The species info sits on an inactive child, and the species button still reads it,
        // giving Fox's 1.5.
        Scene.Obj("Info", species.gameObject, false).AddComponent<SetShopItemInfo>().shopItemInfo = Fox();
        var plain = Scene.Add<Button>("DefaultButton");
        plain.gameObject.AddComponent<ApplySpeciesWaitTimeMultiplier>();
        var biome = Scene.Obj("Biome");
        biome.AddComponent<BiomeToolManager>().currentToolInfo = tool;
        var toolButton = Scene.Add<Button>("ToolButton", biome);
        toolButton.onClick.AddListener(toolButton.gameObject.AddComponent<ApplyToolWaitTimeMultiplier>().ApplyLoadRate);
        Scene.Load();

        species.onClick.Invoke();
        Assert.Equal(1.5f, games.LoadRate);
        // A button with no info falls back to 2.
        plain.onClick.Invoke();
        Assert.Equal(2f, games.LoadRate);
        // The tool button reads the currentToolInfo set directly on the biome, which is 0.5.
        toolButton.onClick.Invoke();
        Assert.Equal(0.5f, games.LoadRate);
    }
}
