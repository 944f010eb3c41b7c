// The engine's part for one ring-toss round: builds in code what the scene would hold,
// then plays three flings as touches over frames and prints what the game's classes computed.
using System;
using UnityEngine;
using UnityEngine.UI;

const float frame = 0.125f;
var scene = new GameObject("Scene");
scene.SetActive(false);

GameObject Obj(string name)
{
    var go = new GameObject(name, typeof(RectTransform));
    go.transform.SetParent(scene.transform);
    return go;
}

T Add<T>(string name) where T : Component => Obj(name).AddComponent<T>();

Add<Camera>("Main Camera").transform.position = new Vector3(0, 0, -10);
Add<TouchInputManager>("Input");
Add<CoinManager>("Coins");
var game = Add<LimitedShotGameManager>("Game");
Add<MiniGameManager>("MiniGames").currentShotMiniGame = game;
var score = Add<ScoreCanvas>("ScoreCanvas");
(score.scoreText, score.goldText, score.nameText, score.image) = (Add<Text>("Score"), Add<Text>("Gold"), Add<Text>("Name"), Add<Image>("Image"));
var arcade = Add<ArcadeScoreCanvas>("ArcadeScoreCanvas");
(arcade.scoreText, arcade.goldText) = (Add<Text>("ArcadeScore"), Add<Text>("ArcadeGold"));
var arcadePanel = Obj("ArcadePanel");
arcadePanel.SetActive(false);
var points = Add<Text>("Points");
string result = "";
game.Set("pointText", points).Set("numberOfShots", 3).Set("ArcadeScoreCanvasObject", arcadePanel).Set("PlanetScoreCanvasObject", Obj("PlanetPanel"))
    .Set("shotImages", new[] { Add<Image>("Shot1"), Add<Image>("Shot2"), Add<Image>("Shot3") })
    .Set("hitSprite", Resources.Load<Sprite>("Hit")).Set("missSprite", Resources.Load<Sprite>("Miss"))
    .Set("onShotHitUnityEvent", Call(() => result = "hit")).Set("onShotMissedUnityEvent", Call(() => result = "miss"));

var ring = Host.MakePrefab(new GameObject("Ring"));
ring.AddComponent<Rigidbody2D>();
ring.AddComponent<CircleCollider2D>();
ring.AddComponent<RingManager>().Set("layerToDetect", 1 << 8);
Add<ShootWithDrag>("Shooter").Set("objectToShoot", ring).Set("moveSpeed", 5).transform.position = new Vector2(0, -3);

var targets = Obj("Targets");
foreach (var (name, x, y, value, coins) in new[] { ("Star", 0f, 2f, 10, 5), ("Moon", -2.25f, 0f, 20, 10) })
{
    var target = new GameObject(name) { layer = 8 };
    target.transform.SetParent(targets.transform);
    target.transform.position = new Vector2(x, y);
    var collider = target.AddComponent<CircleCollider2D>();
    target.AddComponent<Target>().Set("collider", collider).Set("pointValue", value).Set("coinValue", coins);
}
scene.SetActive(true);

// One finger per shot, in world units from the shooter's side: up onto the star, up-left onto the moon, then sideways.
var swipes = new[] { (new Vector2(0, -4), new Vector2(0, -2)), (new Vector2(0, -4), new Vector2(-0.9f, -2.8f)), (new Vector2(0, -4), new Vector2(2, -4)) };
for (int shot = 0; shot < swipes.Length; shot++)
{
    var (from, to) = swipes[shot];
    foreach (var phase in new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended })
    {
        var at = phase == TouchPhase.Began ? from : to;
        Host.SetTouches(new Touch(new Vector2(540 + at.x * 192, 960 + at.y * 192), phase));
        Host.Step(frame);
    }
    Host.SetTouches();
    for (result = ""; result == ""; ) Host.Step(frame);
    Console.WriteLine($"Shot {shot + 1}: {result}, points {points.text}, coins {CoinManager.Instance.GetBalance()}");
    for (int i = 0; i < 16; i++) Host.Step(frame);
}
while (!arcadePanel.activeSelf) Host.Step(frame);
Console.WriteLine($"Score canvas: score {arcade.scoreText.text}, gold {arcade.goldText.text}");

static UnityEngine.Events.UnityEvent Call(UnityEngine.Events.UnityAction action)
{
    var e = new UnityEngine.Events.UnityEvent();
    e.AddListener(action);
    return e;
}
