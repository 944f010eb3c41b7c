/*
 * Plays the shot mini-games end to end: a ring flung by ShootWithDrag, and a stopped ring or an
 * arrow loosed from BowManager, aimed at Target and TargetManager colliders. Round builds a fresh
 * scene with a LimitedShotGameManager, its shot markers, its score canvases and one target. Ring,
 * Arrow, Shooter, Bow and ArcheryTarget add whatever else a test needs, and must be called before
 * Scene.Load. Each test then drives swipes and frames and reads the game's texts, markers, saved
 * coins and counters. The fields are instance state, so xUnit's new instance per test resets them.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShotTests
{
    LimitedShotGameManager game;
    Image[] markers;
    Text pointText;
    Slider pointSlider;
    GameObject arcadePanel, planetPanel, targets;
    /// <summary>
    /// Counted by the UnityEvents wired in Round, Shooter and Bow.
    /// </summary>
    int hits, misses, shots;

    /// <summary>A shot mini-game: the round with its markers and end screens, and a target of 10 points and 5 coins at (0, 2).</summary>
    void Round(int numberOfShots, float targetX = 0)
    {
        Scene.New();
        Scene.Add<TouchInputManager>("Input");
        Scene.Add<CoinManager>("Coins");
        Scene.Add<AchievementManager>("Achievements");
        game = Scene.Add<LimitedShotGameManager>("Game");
        Scene.Add<MiniGameManager>("MiniGames").Set("currentShotMiniGame", game);
        var scores = Scene.Add<ScoreCanvas>("ScoreCanvas");
        scores.scoreText = Scene.Add<Text>("Score");
        scores.goldText = Scene.Add<Text>("Gold");
        scores.nameText = Scene.Add<Text>("Name");
        scores.image = Scene.Add<Image>("Image");
        var arcade = Scene.Add<ArcadeScoreCanvas>("ArcadeScoreCanvas");
        arcade.scoreText = Scene.Add<Text>("ArcadeScore");
        arcade.goldText = Scene.Add<Text>("ArcadeGold");
        // Both end screens start inactive. A round shows the arcade screen, and a round played for
        // a species shows the planet screen instead.
        planetPanel = Scene.Obj("PlanetPanel", null, false);
        arcadePanel = Scene.Obj("ArcadePanel", null, false);
        markers = new[] { Scene.Add<Image>("Shot1"), Scene.Add<Image>("Shot2") };
        game.Set("pointText", pointText = Scene.Add<Text>("Points")).Set("pointSlider", pointSlider = Scene.Add<Slider>("PointSlider"))
            .Set("shotImages", markers).Set("startSprite", Scene.Art("start")).Set("hitSprite", Scene.Art("hit"))
            .Set("missSprite", Scene.Art("miss")).Set("numberOfShots", numberOfShots)
            .Set("PlanetScoreCanvasObject", planetPanel).Set("ArcadeScoreCanvasObject", arcadePanel)
            .Set("onShotHitUnityEvent", Scene.Event(() => hits++)).Set("onShotMissedUnityEvent", Scene.Event(() => misses++));
        targets = Scene.Obj("Targets");
        Target("Target", targetX, 2);
    }

    Target Target(string name, float x, float y)
    {
        var target = Scene.Add<CircleCollider2D>(name, targets);
        target.radius = 0.3f;
        // Layer 8 is the layer picked out by the ring's detection mask, 1 << 8.
        target.gameObject.layer = 8;
        target.transform.position = new Vector2(x, y);
        // A hit on this target is worth 10 points and 5 coins, as the hit tests expect.
        return target.gameObject.AddComponent<Target>().Set("collider", target).Set("pointValue", 10).Set("coinValue", 5);
    }

    static GameObject Ring()
    {
        // A prefab, so shooting spawns a copy, and the tests find the live copy with
        // FindObjectOfType.
        var ring = Scene.Prefab("Ring");
        ring.AddComponent<Rigidbody2D>();
        ring.AddComponent<CircleCollider2D>();
        ring.AddComponent<RingManager>().Set("layerToDetect", 1 << 8);
        return ring;
    }

    ShootWithDrag Shooter(GameObject ring = null)
    {
        var shooter = Scene.Add<ShootWithDrag>("Shooter").Set("objectToShoot", ring ?? Ring()).Set("moveSpeed", 5)
            .Set("onShootUnityEvent", Scene.Event(() => shots++));
        // The shooter sits at (0, -3), 5 units below a target at y = 2.
        shooter.transform.position = new Vector2(0, -3);
        return shooter;
    }

    [Fact]
    public void FlungRingHitsOrMisses()
    {
        Round(5);
        Shooter();
        Scene.Load();

        // A drag of 2 units moves the ring for 1 s at 5 units a second: onto the target.
        Scene.Swipe(new Vector2(0, -4), new Vector2(0, -2));
        Scene.Seconds(1);
        Assert.Equal(1, hits);
        Assert.Equal("10", pointText.text);
        // The 5-coin reward goes both to the saved coin count and to the round's gold.
        Assert.Equal(5, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(5, game.currentGold);
        Assert.Equal("hit", markers[0].sprite.name);
        // The ring is removed once it has scored.
        Assert.Null(Object.FindObjectOfType<RingManager>());

        // Sideways, nothing near where it stops: a miss a second later, marked once across a long frame.
        Scene.Seconds(1);
        Scene.Swipe(new Vector2(0, -4), new Vector2(2, -4));
        Scene.Seconds(1.5f);
        // A single frame of 1 s must not mark the miss twice.
        Scene.Frames(1, 1);
        Assert.Equal("miss", markers[1].sprite.name);
        Assert.Equal((1, 1), (hits, misses));
    }

    [Fact]
    public void RingStoppingNearATargetRicochetsAway()
    {
        // The target stands 0.35 to the right of where the ring stops. That is beyond its 0.3
        // radius, so the ring stops close to it without a hit.
        Round(5, 0.35f);
        var ring = Ring();
        string ricochets = "";
        ring.GetComponent<RingManager>().Set("OnLeftRicochetUnityEvent", Scene.Event(() => ricochets += "L"))
            .Set("OnRightRicochetUnityEvent", Scene.Event(() => ricochets += "R"));
        var shooter = Shooter(ring);
        Scene.Load();

        Scene.Swipe(new Vector2(0, -4), new Vector2(0, -2));
        Scene.Seconds(1);
        Scene.Frames(2);
        // With the target on its right, the ring ricochets left and ends beyond x = -0.5.
        Assert.Equal("L", ricochets);
        Assert.True(Object.FindObjectOfType<RingManager>().transform.position.x < -0.5f);

        // After DisableShooting, the later swipe fires nothing, so shots stays at 1.
        shooter.DisableShooting();
        Scene.Seconds(3);
        Scene.Swipe(new Vector2(0, -4), new Vector2(0, -2));
        Assert.Equal(1, shots);
    }

    [Fact]
    public void RoundEndsAfterItsShotsOnTheArcadeScreen()
    {
        // Two shots: a hit and then a miss end the round.
        Round(2);
        int exits = 0, secondShot = 0;
        var target = targets.transform.Find("Target");
        // The hit shrinks the target, and RevertTargetScales, wired to onEnable, grows it back
        // when the round is enabled again. The event for shot 2 must fire exactly once.
        game.Set("targetsToScale", new[] { target.gameObject.AddComponent<ScaleToTargetScale>() })
            .Set("onEnable", Scene.Event(game.RevertTargetScales)).Set("onGameExit", Scene.Event(() => exits++))
            .Set("shotEvents", new[] { new ShotNumberEvent { ShotNumber = 2, ShotUnityEvent = Scene.Event(() => secondShot++) } });
        Shooter();
        Scene.Load();

        Scene.Swipe(new Vector2(0, -4), new Vector2(0, -2));
        Scene.Seconds(3);
        // 10 points leave the slider between 0.1 and 0.2, and the hit has eased the target to 0.8
        // of its size.
        Assert.InRange(pointSlider.value, 0.1f, 0.2f);
        Assert.Equal(0.8f, target.localScale.x, 1);
        Assert.False(arcadePanel.activeSelf);
        Scene.Swipe(new Vector2(0, -4), new Vector2(2, -4));
        // Five seconds give the miss time to register and the round time to end.
        Scene.Seconds(5);

        Assert.Equal((1, 1), (secondShot, exits));
        Assert.True(arcadePanel.activeSelf);
        // No species was set for this round, so the arcade canvas gets the 10 points and 5 gold,
        // and the planet panel stays hidden.
        Assert.Equal(("10", "5"), (ArcadeScoreCanvas.Instance.scoreText.text, ArcadeScoreCanvas.Instance.goldText.text));
        Assert.False(planetPanel.activeSelf);

        // Enabling the round again starts it afresh.
        game.gameObject.SetActive(false);
        game.gameObject.SetActive(true);
        // Re-enabling resets the points text, the slider and the markers at once. The target's
        // scale eases back over the next 2 s.
        Assert.Equal(("0", 0f, "start"), (pointText.text, pointSlider.value, markers[1].sprite.name));
        Scene.Seconds(2);
        Assert.Equal(1, target.localScale.x, 1);
    }

    [Fact]
    public void NamedPlanetRoundShowsTheScoreCanvasAndFirstTimePrompts()
    {
        // One shot per round, so each swipe ends a round.
        Round(1);
        Shooter();
        // On load, the card's NameText child is filled from the ShopItemInfo on its inactive Info
        // child.
        var card = Scene.Obj("FoxCard").AddComponent<SetScoreCanvasImageAndName>();
        Scene.Add<Image>("Image", card.gameObject);
        Scene.Add<Text>("NameText", card.gameObject);
        var info = ScriptableObject.CreateInstance<ShopItemInfo>();
        info.Name = "Fox";
        info.Sprite = Scene.Art("fox");
        Scene.Obj("Info", card.gameObject, false).AddComponent<SetShopItemInfo>().shopItemInfo = info;
        // The species' button sets its wait rate (2), names the round and plays it for the species.
        var button = card.gameObject.AddComponent<Button>();
        card.gameObject.AddComponent<ApplySpeciesWaitTimeMultiplier>();
        var fox = Scene.Obj("Fox");
        fox.AddComponent<TimeStampUnlock>();
        // A time-stamp unlockable whose button and countdown text the finished rounds update.
        var species = fox.AddComponent<UnlockableObject>().Set("isTimeStampUnlocked", true).Set("unlockButton", button)
            .Set("timeCountdownText", Scene.Add<Text>("Time", fox));
        button.onClick.AddListener(card.SetCanvasInfo);
        button.onClick.AddListener(() => MiniGameManager.Instance.UnlockAfterShotRound(species));
        Scene.Load();
        Assert.Equal("Fox", card.transform.Find("NameText").GetComponent<Text>().text);

        // Each of the two rounds is restarted by toggling the game object off and on. The prompts
        // and saved state are checked after the second round.
        for (int round = 0; round < 2; round++)
        {
            button.onClick.Invoke();
            Scene.Swipe(new Vector2(0, -4), new Vector2(0, -2));
            Scene.Seconds(4);
            game.gameObject.SetActive(false);
            game.gameObject.SetActive(true);
        }

        Assert.True(planetPanel.activeSelf);
        Assert.False(arcadePanel.activeSelf);
        // The species round shows the planet canvas, with Fox's name and art, in place of the
        // arcade canvas.
        Assert.Equal(("10", "5", "Fox", "fox"), (ScoreCanvas.Instance.scoreText.text, ScoreCanvas.Instance.goldText.text,
            ScoreCanvas.Instance.nameText.text, ScoreCanvas.Instance.image.sprite.name));
        Assert.NotNull(GameObject.Find("AfterGamePromptCanvas(Clone)"));
        Assert.NotNull(GameObject.Find("TrainingStampPromptCanvas(Clone)"));
        Assert.Equal(1, PlayerPrefs.GetInt("Galactic Restoration Team Badge"));
        // After the rounds, the Fox waits 120 seconds to unlock, saved under keys that begin with
        // its object name, and its button is no longer interactable.
        Assert.Equal(("WaitingToBeUnlocked", 120f, false), (PlayerPrefs.GetString("FoxState"), PlayerPrefs.GetFloat("FoxWaitTime"), button.interactable));
        // The countdown may already have ticked once, so both 1:59 and 2:00 pass.
        Assert.Matches("^(1:59|2:00)$", fox.transform.Find("Time").GetComponent<Text>().text);
    }

    /// <summary>A bow at (0, -3) facing up, its arrow to pull with a collider to grab.</summary>
    BowManager Bow(bool pullsArrow = true)
    {
        var bow = Scene.Obj("Bow");
        bow.transform.position = new Vector2(0, -3);
        var arrow = Scene.Add<CircleCollider2D>("ArrowToPull", bow);
        arrow.transform.localPosition = Vector3.zero;
        // Setting right to up turns the bow to face up the screen.
        bow.transform.right = Vector3.up;
        return bow.AddComponent<BowManager>().Set("arrowToPull", arrow.gameObject).Set("pullsArrow", pullsArrow)
            .Set("OnShootUnityEvent", Scene.Event(() => shots++));
    }

    [Fact]
    public void StoppedRingFliesOppositeTheDragForTheSlidersTime()
    {
        Round(5);
        var slider = Scene.Add<Slider>("Power");
        var animator = slider.gameObject.AddComponent<Animator>();
        // The power slider sets how long the stopped ring flies, up to maxStopTime seconds.
        var bow = Bow().Set("shootsWithStopTime", true).Set("stoppedObjectToShoot", Ring()).Set("shootSpeed", 4)
            .Set("maxStopTime", 2).Set("powerSlider", slider);
        Scene.Load();

        // The touch starts at world (2, 0), away from the bow, yet this drag still shoots. The
        // slider's animator runs while the finger is down.
        Scene.Touch(TouchPhase.Began, Scene.Px(2, 0));
        Assert.Equal(1, animator.speed);
        slider.value = 0.5f;
        Scene.Touch(TouchPhase.Moved, Scene.Px(2, -1));
        Scene.Touch(TouchPhase.Ended, Scene.Px(2, -1));
        // Releasing freezes the slider's animation and spawns the ring.
        Assert.Equal(0, animator.speed);
        var ring = Object.FindObjectOfType<RingManager>();
        Scene.Seconds(1.5f);
        // The drag pointed down, so the ring flies up from (0, -3). At 4 units a second for 0.5 ×
        // 2 = 1 s, it stops at (0, 1).
        Assert.Equal(new Vector2(0, 1), (Vector2)ring.transform.position);

        Scene.Lift();
        // A second swipe does not shoot until EnableShootingOfStoppedProjectile is called.
        Scene.Swipe(new Vector2(2, 0), new Vector2(2, -1));
        Assert.Equal(1, shots);
        bow.EnableShootingOfStoppedProjectile();
        Scene.Swipe(new Vector2(2, 0), new Vector2(2, -1));
        Assert.Equal(2, shots);
    }

    /// <summary>A target of rings around (0, 2), each a trigger with its points; the bullseye pays 3 coins.</summary>
    TargetManager ArcheryTarget(bool solid = false)
    {
        var target = Scene.Add<CircleCollider2D>("ArcheryTarget");
        target.transform.position = new Vector2(0, 2);
        target.radius = 1;
        // The outer collider is a trigger by default. Passing solid makes it a collider the arrow
        // stops against.
        target.isTrigger = !solid;
        // Each ring is 0.2 wider in radius than the one inside it and worth 10 points less: 50,
        // 40, 30, 20 and 10.
        var rings = new Target[5];
        for (int i = 0; i < 5; i++)
        {
            var c = Scene.Add<CircleCollider2D>("Ring" + i, target.gameObject);
            c.transform.position = new Vector2(0, 2);
            c.radius = 0.2f * (i + 1);
            c.isTrigger = true;
            rings[i] = c.gameObject.AddComponent<Target>().Set("collider", c).Set("pointValue", 50 - 10 * i).Set("coinValue", 3);
        }
        // Arrows that land are reparented to the target's transform.
        return target.gameObject.AddComponent<TargetManager>().Set("referenceSpeed", 160).Set("transformToParentArrowsTo", target.transform)
            .Set("bullseye", rings[0]).Set("ring_0", rings[1]).Set("ring_1", rings[2]).Set("ring_2", rings[3]).Set("ring_3", rings[4]);
    }

    static GameObject Arrow()
    {
        var arrow = Scene.Prefab("Arrow");
        arrow.AddComponent<Rigidbody2D>();
        // A scaleSpeed of 0 keeps the arrow at full size in flight.
        arrow.AddComponent<ScaleDownWithDistanceFromStart>().Set("scaleSpeed", 0);
        arrow.AddComponent<RotateOverTime>();
        arrow.AddComponent<ArrowManager>();
        var head = new GameObject("Head");
        head.transform.SetParent(arrow.transform);
        // Only the head carries a collider, with radius 0.1, so only the head meets targets.
        head.AddComponent<CircleCollider2D>().radius = 0.1f;
        head.AddComponent<SpriteRenderer>();
        // The head is destroyed once it leaves the camera's view.
        head.AddComponent<DestroyOnBecameInvisible>();
        return arrow;
    }

    [Fact]
    public void ArrowPulledAndLoosedScoresTheInnermostRing()
    {
        Round(5);
        var bow = Bow().Set("arrowToShoot", Arrow());
        ArcheryTarget();
        Scene.Load();

        // A tap on the arrow, then a drag beside it, aims nothing.
        Scene.Touch(TouchPhase.Began, Scene.Px(0, -3));
        Scene.Touch(TouchPhase.Ended, Scene.Px(0, -3));
        // This drag starts one unit to the right of the arrow, outside its collider, so nothing is
        // pulled or shot.
        Scene.Swipe(new Vector2(1, -3), new Vector2(1, -4));
        Assert.Equal(0, shots);

        Scene.Touch(TouchPhase.Began, Scene.Px(0, -3));
        Scene.Touch(TouchPhase.Moved, Scene.Px(0, -4));
        var pulled = bow.transform.Find("ArrowToPull");
        // Dragging 1 unit back pulls the arrow 0.25 along the bow's axis, to y = -3.25.
        Assert.Equal(new Vector2(0, -3.25f), (Vector2)pulled.position);
        Scene.Touch(TouchPhase.Ended, Scene.Px(0, -4));
        var arrow = Object.FindObjectOfType<ArrowManager>();
        // The arrow is loosed straight up at 10 units a second.
        Assert.Equal(new Vector2(0, 10), arrow.GetComponent<Rigidbody2D>().velocity);

        // 40 frames of 1/32 s give 1.25 s of flight in short steps.
        Scene.Frames(40, 1 / 32f);
        // The stuck arrow's parent is the archery target, which is a child of the scene root, like
        // the targets object.
        Assert.Equal(targets.transform.parent, arrow.transform.parent.parent);
        // The arrow lands in the bullseye, scoring 50 points and that ring's 3 coins.
        Assert.Equal("50", pointText.text);
        Assert.Equal((3, 3f), (PlayerPrefs.GetInt("Coins"), game.currentGold));
        Assert.Equal("hit", markers[0].sprite.name);
    }

    [Fact]
    public void ArrowStopsAtOnceOnASolidTargetAndMissesOnceOutOfView()
    {
        Round(5);
        Bow().Set("arrowToShoot", Arrow());
        ArcheryTarget(true);
        Scene.Load();

        Scene.Swipe(new Vector2(0, -3), new Vector2(0, -4));
        // After 15 frames of 1/32 s, the solid collider has halted the arrow at (0, 1.125). That
        // scores 20 points and pays no coins.
        Scene.Frames(15, 1 / 32f);
        Assert.Equal(new Vector2(0, 1.125f), (Vector2)Object.FindObjectOfType<ArrowManager>().transform.position);
        Assert.Equal("20", pointText.text);
        Assert.Equal(0, PlayerPrefs.GetInt("Coins"));

        Scene.Seconds(1);
        // This shot is aimed off to the right of the target. Within 0.75 s the arrow is gone, and
        // the second marker shows a miss.
        Scene.Swipe(new Vector2(0, -3), new Vector2(1, -4));
        Scene.Seconds(0.75f);
        Assert.Equal("miss", markers[1].sprite.name);
        Assert.Null(Object.FindObjectOfType<ArrowManager>());
    }
}
