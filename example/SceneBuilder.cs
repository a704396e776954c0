// The game's one scene (index 0), built as the Unity editor would have saved it, with every field the scripts
// wire. Objects are named after the fields that hold them; art and sounds are blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public static class SceneBuilder
{
    /// <summary>
    /// Car ids that ads can unlock; the game manager and the shop each get their own list from
    /// ToList.
    /// </summary>
    public static readonly int[] adUnlockableCars = { 5, 9, 14, 22 };

    public static void Build()
    {
        GameObject music = Obj("bgmusic", null);
        // The order of the three sources is their role in bgmusic, and source 2 starts at volume
        // 0.
        AudioSource[] speakers = Many(3, i => music.AddComponent<AudioSource>());
        speakers[1].volume = 0.08f;
        speakers[2].volume = 0f;
        music.AddComponent<bgmusic>();
        Obj("advert", null).AddComponent<advert>();
        Obj("gameServiceManager", null).AddComponent<gameServiceManager>();
        Camera cam = Add<Camera>("cam", null);

        GameObject manager = Obj("gameManager", null);
        gameManager game = manager.AddComponent<gameManager>();
        // The spawner, fever and challengeManager must share the manager's object, because fever
        // finds gameManager and playerMovement finds spawner with GetComponent on it.
        spawner spawner = manager.AddComponent<spawner>();
        // The spawner starts disabled, so the engine neither starts nor updates it until it is
        // enabled.
        spawner.enabled = false;
        game.feverScript = manager.AddComponent<fever>();
        challengeManager challenges = game.challengeManagerScript = manager.AddComponent<challengeManager>();
        // One AudioSource plays both the manager's and the spawner's sounds.
        game._speaker = spawner._speaker = manager.AddComponent<AudioSource>();
        // All five effect fields share one clip.
        game.reviveSfx = game.rewardSfx = game.gameStartSfx = game.mysteryRewardSfx = game.highscoreSfx = new AudioClip();
        game._cam = cam.transform;
        game.adUnlockableCars = adUnlockableCars.ToList();

        // prefabs, out of the scene
        spawner.coinPrefab = Add<Collider>("coin", null, false).transform;
        spawner.copPrefab = Many(4, i => Add<Collider>(i == 0 ? "cop" : "cop" + i, null, false).transform);
        game.scoreFx = Fx("scoreFx");
        game.coinUIFx = Fx("coinUIFx");

        game.player = Obj("player", null);
        Transform skins = Obj("skins", game.player.transform).transform;
        // Fifty-nine inactive skins, car0 to car58, each at the child index equal to its car id.
        Many(59, i => Add<MeshRenderer>("car" + i, skins, false));
        Obj("siren", game.player.transform);
        // The player's children must keep this order: playerMovement reaches smoke and fire as
        // children 0 and 1 of child 2, the damage object.
        Transform damage = Obj("damage", game.player.transform).transform;
        Obj("smoke", damage, false);
        Obj("fire", damage, false);
        playerMovement movement = game.player.AddComponent<playerMovement>();
        movement.gameManagerScript = game;
        game.player.AddComponent<SingleJoystickPlayerController>();

        Transform canvas = Obj("canvas", null).transform;
        Transform gamePanel = (game.gamePanel = Obj("gamePanel", canvas)).transform;
        game.gameScoreLabel = Label("gameScoreLabel", gamePanel, "0");
        game.highScoreLabel = Label("highScoreLabel", gamePanel, "0");
        game.scoreFxSpawnLoc = Obj("scoreFxSpawnLoc", gamePanel).transform;
        game.feverScript.feverMeter = Add<Image>("feverMeter", gamePanel);
        // The meter starts empty, and fever fills it one coin at a time.
        game.feverScript.feverMeter.fillAmount = 0f;
        game.feverLabel = Label("feverLabel", gamePanel, "FEVER");
        // Both fever labels start fully transparent, which also keeps them out of Show, since it
        // prints a label only while its alpha is above 0.
        game.feverLabel.color = Label("feverMultiplierLabel", game.feverLabel.transform).color = new Color(1f, 1f, 1f, 0f);
        Image controlTut = Add<Image>("controlTut", gamePanel);
        game.controlTut = controlTut.gameObject;
        spriteAnimation tutAnimation = game.controlTut.AddComponent<spriteAnimation>();
        tutAnimation.img = controlTut;
        // The tutorial animation gets the image to draw on and three sprites, hand0 to hand2.
        tutAnimation.imgs = Many(3, i => new Sprite { name = "hand" + i });
        movement.hpMeter = Obj("hpMeter", gamePanel).transform;
        // Three hp images sit as children 0 to 2; playerMovement shrinks child health after
        // lowering it, so the first hit from 3 health shrinks hp2.
        Many(3, i => Add<Image>("hp" + i, movement.hpMeter));
        Image shopIndicator = Add<Image>("shopIndicator", gamePanel, false);
        shopIndicator.sprite = new Sprite { name = "badge" };
        game.shopIndicator = shopIndicator.gameObject;
        // The joystick array holds one joystick, and it starts hidden.
        game.joystickController = new[] { Obj("joystick", gamePanel, false) };

        // Goals are indexed by challenge id; a goal of 0 marks an id with no challenge, here 0, 4
        // and 5.
        challenges.goals = new[] { 0, 60, 50, 300, 0, 0, 180, 200, 1000 };
        Transform challengePanel = Obj("challengePanel", canvas).transform;
        // The label array is as long as the goals, with null where the goal is 0, so
        // challengeManager.Start skips those ids.
        challenges.labels = Many(9, id => challenges.goals[id] > 0 ? Label("challengeLabel" + id, challengePanel) : null);

        game.revivePanel = Obj("revivePanel", canvas, false);
        game.reviveBar = Add<Image>("reviveBar", game.revivePanel.transform);

        Transform gameoverPanel = (game.gameoverPanel = Obj("gameoverPanel", canvas, false)).transform;
        // The coin labels and their fx spawn points pair up by index, the game panel first and the
        // game over panel second. Both labels are named coinLabel, so Program.Find reaches only
        // the game panel one.
        game.scoreLabel = new[] { Label("scoreLabel", gameoverPanel, "0") };
        game.coinLabel = new[] { Label("coinLabel", gamePanel, "0"), Label("coinLabel", gameoverPanel, "0") };
        game.coinUIFxSpawnLoc = new[] { Obj("coinUIFxSpawnLoc", gamePanel).transform, Obj("coinUIFxSpawnLoc", gameoverPanel).transform };
        game.gameoverGift = Obj("gameoverGift", gameoverPanel, false);
        game.shareBtnImage = Add<Image>("shareBtn", gameoverPanel);

        game.resumePanel = Obj("resumePanel", canvas, false);
        game.resumeLabel = Label("resumeLabel", game.resumePanel.transform);

        // The panel object starts inactive and its own Image disabled as well, so even once shown
        // it prints as [mysteryBoxPanel] with no sprite until the image is enabled.
        Image mysteryBoxPanel = Add<Image>("mysteryBoxPanel", canvas, false);
        mysteryBoxPanel.enabled = false;
        mysteryBoxPanel.gameObject.AddComponent<Button>();
        game.mysteryBoxPanel = mysteryBoxPanel.gameObject;
        game.mysteryBox = Obj("mysteryBox", mysteryBoxPanel.transform);
        // The box starts 10 units left of its panel's origin.
        game.mysteryBox.transform.localPosition = new Vector3(-10f, 0f, 0f);
        Add<Button>("mysteryBoxBtn", game.mysteryBox.transform);
        game.mysteryBoxPos = Obj("mysteryBoxPos", mysteryBoxPanel.transform).transform;
        game.mysteryCarBody = Obj("mysteryCarBody", mysteryBoxPanel.transform, false);
        // A second set of 59 car bodies, car0 to car58, all hidden under a hidden parent.
        Many(59, i => Obj("car" + i, game.mysteryCarBody.transform, false));

        game.shareCanvas = Obj("shareCanvas", null, false);
        // The two share labels are held by no field set here.
        Label("shareHighScoreLabel", game.shareCanvas.transform);
        Label("shareScoreLabel", game.shareCanvas.transform);

        spawner.canPlayRadio = true;
        // Four cop spawn points at radius 40 and six coin points at radius 15, laid out by Points.
        spawner.spawnPoints = Points("spawnPoints", 4, 40f);
        spawner.coinSpawnPoints = Points("coinSpawnPoints", 6, 15f);
        spawner.maxCops = 4;
        spawner.maxCoins = 3;
        spawner.coinsPooled = 8;
        spawner.copSpawnSfx = Many(7, i => new AudioClip());

        // the shop panel, off until the shop button opens it
        GameObject shopPanel = Obj("shop", null, false);
        // carsView is the shop's first child and cars is its first child, which is the path
        // ScrollSnapRect takes to its pages, so car i is page i. Unlike the player's skins, these
        // renderers are active.
        Transform cars = Obj("cars", Obj("carsView", shopPanel.transform).transform).transform;
        Many(59, i => Add<MeshRenderer>("car" + i, cars));
        shop shop = shopPanel.AddComponent<shop>();
        // ScrollSnapRect finds the shop with GetComponent, so both must sit on this object.
        shop.scrollScript = shopPanel.AddComponent<ScrollSnapRect>();
        shop.coinUIFx = game.coinUIFx;
        shop.coinUIFxSpawnLoc = Obj("coinUIFxSpawnLoc", shopPanel.transform).transform;
        shop.coinLabel = Label("coinLabel", shopPanel.transform, "0");
        // Cars 0 and 1 are owned from the start.
        shop.boughtCars = new List<int> { 0, 1 };
        shop.fbBtn = Obj("fbBtn", shopPanel.transform);
        shop.instaBtn = Obj("instaBtn", shopPanel.transform);
        shop.buyBtn = Obj("buyBtn", shopPanel.transform);
        shop.equipBtn = Obj("equipBtn", shopPanel.transform);
        shop.adUnlockBtn = Obj("adUnlockBtn", shopPanel.transform);
        Label("adUnlockLabel", Obj("adUnlockBtnFace", shop.adUnlockBtn.transform).transform);
        shop.adCarEquipBtn = Obj("adCarEquipBtn", shopPanel.transform);
        shop.earnBtn = Obj("earnBtn", shopPanel.transform);
        shop.btnSfx = Many(3, i => new AudioClip());
        shop.rewardSfx = shop.unlockSfx = new AudioClip();
        shop.bgColor = new[] { new Color(0.2f, 0.6f, 1f), new Color(1f, 0.8f, 0.2f) };
        shop.adUnlockableChars = adUnlockableCars.ToList();
        shop._cam = cam;
        shop.fb_Android = "fb://page/publisher";
        shop.fb_default = "https://www.facebook.com/publisher";
        shop.insta_Android = "instagram://user?username=publisher";
        shop.insta_default = "https://www.instagram.com/publisher";
    }

    /// <summary>
    /// An object with a null parent is a root, which Show walks from and a scene load destroys;
    /// SetActive(false) on a parent hides all its children too.
    /// </summary>
    static GameObject Obj(string name, Transform parent, bool active = true)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Each component gets an object of its own, named for it.
    /// </summary>
    static T Add<T>(string name, Transform parent, bool active = true) where T : Component, new() => Obj(name, parent, active).AddComponent<T>();

    static TextMeshProUGUI Label(string name, Transform parent, string text = "")
    {
        TextMeshProUGUI label = Add<TextMeshProUGUI>(name, parent);
        label.text = text;
        return label;
    }

    // a prefab of the fx that float up from a counter, its label as child 0
    static Transform Fx(string name)
    {
        Transform fx = Obj(name, null, false).transform;
        Label(name + "Label", fx);
        return fx;
    }

    static Transform Points(string name, int count, float radius)
    {
        Transform points = Obj(name, null).transform;
        // Child i sits at angle i radians on a circle of the given radius in the x-z plane, so the
        // points are not evenly spread: with radius 40, point 1 is at about (21.6, 0, 33.7).
        Many(count, i => Obj(name + i, points).transform.localPosition = new Vector3(radius * (float)Math.Cos(i), 0f, radius * (float)Math.Sin(i)));
        return points;
    }

    /// <summary>
    /// Builds every item at once in index order, so the objects that make creates exist even where
    /// the array is thrown away.
    /// </summary>
    static T[] Many<T>(int count, Func<int, T> make) => Enumerable.Range(0, count).Select(make).ToArray();
}
