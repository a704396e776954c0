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
    public static readonly List<int> adUnlockableCars = new List<int> { 5, 9, 14, 22 };

    public static void Build()
    {
        GameObject music = Obj("bgmusic", null);
        AudioSource[] speakers = Many(3, i => music.AddComponent<AudioSource>());
        speakers[1].volume = 0.08f;
        speakers[2].volume = 0f;
        music.AddComponent<bgmusic>();
        Obj("advert", null).AddComponent<advert>();
        Obj("gameServiceManager", null).AddComponent<gameServiceManager>();
        Camera cam = Add<Camera>("cam", null);

        // prefabs, out of the scene
        Transform coin = Add<Collider>("coin", null, false).transform;
        Transform[] cops = Many(4, i => Add<Collider>(i == 0 ? "cop" : "cop" + i, null, false).transform);
        Transform scoreFx = Fx("scoreFx");
        Transform coinUIFx = Fx("coinUIFx");

        GameObject player = Obj("player", null);
        Transform skins = Obj("skins", player.transform).transform;
        Many(59, i => Add<MeshRenderer>("car" + i, skins, false));
        Obj("siren", player.transform);
        Transform damage = Obj("damage", player.transform).transform;
        Obj("smoke", damage, false);
        Obj("fire", damage, false);
        playerMovement movement = player.AddComponent<playerMovement>();
        player.AddComponent<SingleJoystickPlayerController>();

        Transform canvas = Obj("canvas", null).transform;
        Transform gamePanel = Obj("gamePanel", canvas).transform;
        TextMeshProUGUI gameScoreLabel = Label("gameScoreLabel", gamePanel, "0");
        TextMeshProUGUI highScoreLabel = Label("highScoreLabel", gamePanel, "0");
        TextMeshProUGUI coinLabel = Label("coinLabel", gamePanel, "0");
        Transform coinUIFxSpawnLoc = Obj("coinUIFxSpawnLoc", gamePanel).transform;
        Transform scoreFxSpawnLoc = Obj("scoreFxSpawnLoc", gamePanel).transform;
        Image feverMeter = Add<Image>("feverMeter", gamePanel);
        feverMeter.fillAmount = 0f;
        TextMeshProUGUI feverLabel = Label("feverLabel", gamePanel, "FEVER");
        feverLabel.color = Label("feverMultiplierLabel", feverLabel.transform).color = new Color(1f, 1f, 1f, 0f);
        Image controlTut = Add<Image>("controlTut", gamePanel);
        spriteAnimation tutAnimation = controlTut.gameObject.AddComponent<spriteAnimation>();
        tutAnimation.img = controlTut;
        tutAnimation.imgs = Many(3, i => new Sprite { name = "hand" + i });
        Transform hpMeter = Obj("hpMeter", gamePanel).transform;
        Many(3, i => Add<Image>("hp" + i, hpMeter));
        Image shopIndicator = Add<Image>("shopIndicator", gamePanel, false);
        shopIndicator.sprite = new Sprite { name = "badge" };
        Obj("shopBtn", gamePanel);
        GameObject joystick = Obj("joystick", gamePanel, false);

        Transform challengePanel = Obj("challengePanel", canvas).transform;
        int[] goals = { 0, 60, 50, 300, 0, 0, 180, 200, 1000 };
        TextMeshProUGUI[] challengeLabels = Many(goals.Length, id => goals[id] > 0 ? Label("challengeLabel" + id, challengePanel) : null);

        Transform revivePanel = Obj("revivePanel", canvas, false).transform;
        Image reviveBar = Add<Image>("reviveBar", revivePanel);
        Obj("reviveBtn", revivePanel);
        Obj("noThanksBtn", revivePanel);

        Transform gameoverPanel = Obj("gameoverPanel", canvas, false).transform;
        TextMeshProUGUI scoreLabel = Label("scoreLabel", gameoverPanel, "0");
        TextMeshProUGUI gameoverCoinLabel = Label("coinLabel", gameoverPanel, "0");
        Transform gameoverCoinUIFxSpawnLoc = Obj("coinUIFxSpawnLoc", gameoverPanel).transform;
        GameObject gameoverGift = Obj("gameoverGift", gameoverPanel, false);
        Obj("giftBtn", gameoverGift.transform);
        Image shareBtnImage = Add<Image>("shareBtn", gameoverPanel);
        foreach(string button in new[] { "restartBtn", "leaderboardBtn", "rateBtn", "publisherBtn" }) Obj(button, gameoverPanel);

        Transform resumePanel = Obj("resumePanel", canvas, false).transform;
        TextMeshProUGUI resumeLabel = Label("resumeLabel", resumePanel);

        Image mysteryBoxPanel = Add<Image>("mysteryBoxPanel", canvas, false);
        mysteryBoxPanel.enabled = false;
        mysteryBoxPanel.gameObject.AddComponent<Button>();
        Transform mysteryBox = Obj("mysteryBox", mysteryBoxPanel.transform).transform;
        mysteryBox.localPosition = new Vector3(-10f, 0f, 0f);
        Add<Button>("mysteryBoxBtn", mysteryBox);
        Transform mysteryBoxPos = Obj("mysteryBoxPos", mysteryBoxPanel.transform).transform;
        GameObject mysteryCarBody = Obj("mysteryCarBody", mysteryBoxPanel.transform, false);
        Many(59, i => Obj("car" + i, mysteryCarBody.transform, false));
        Obj("closeBtn", mysteryBoxPanel.transform);

        GameObject shareCanvas = Obj("shareCanvas", null, false);
        Label("shareHighScoreLabel", shareCanvas.transform);
        Label("shareScoreLabel", shareCanvas.transform);

        GameObject manager = Obj("gameManager", null);
        gameManager game = manager.AddComponent<gameManager>();
        spawner spawner = manager.AddComponent<spawner>();
        fever fever = manager.AddComponent<fever>();
        challengeManager challenges = manager.AddComponent<challengeManager>();
        AudioSource speaker = manager.AddComponent<AudioSource>();
        spawner.enabled = false;

        game._cam = cam.transform;
        game.player = player;
        game.scoreLabel = new[] { scoreLabel };
        game.gameScoreLabel = gameScoreLabel;
        game.scoreFx = scoreFx;
        game.scoreFxSpawnLoc = scoreFxSpawnLoc;
        game.highScoreLabel = highScoreLabel;
        game.coinUIFx = coinUIFx;
        game.coinUIFxSpawnLoc = new[] { coinUIFxSpawnLoc, gameoverCoinUIFxSpawnLoc };
        game.coinLabel = new[] { coinLabel, gameoverCoinLabel };
        game.feverLabel = feverLabel;
        game.feverScript = fever;
        game._speaker = speaker;
        game.challengeManagerScript = challenges;
        game.reviveSfx = game.rewardSfx = game.gameStartSfx = game.mysteryRewardSfx = game.highscoreSfx = new AudioClip();
        game.gamePanel = gamePanel.gameObject;
        game.revivePanel = revivePanel.gameObject;
        game.reviveBar = reviveBar;
        game.shopIndicator = shopIndicator.gameObject;
        game.gameoverPanel = gameoverPanel.gameObject;
        game.gameoverGift = gameoverGift;
        game.controlTut = controlTut.gameObject;
        game.resumeLabel = resumeLabel;
        game.resumePanel = resumePanel.gameObject;
        game.mysteryBoxPanel = mysteryBoxPanel.gameObject;
        game.mysteryBox = mysteryBox.gameObject;
        game.mysteryBoxPos = mysteryBoxPos;
        game.adUnlockableCars = new List<int>(adUnlockableCars);
        game.mysteryCarBody = mysteryCarBody;
        game.shareBtnImage = shareBtnImage;
        game.shareCanvas = shareCanvas;
        game.joystickController = new[] { joystick };

        spawner.canPlayRadio = true;
        spawner.copPrefab = cops;
        spawner.coinPrefab = coin;
        spawner.spawnPoints = Points("spawnPoints", 4, 40f);
        spawner.coinSpawnPoints = Points("coinSpawnPoints", 6, 15f);
        spawner.maxCops = 4;
        spawner.maxCoins = 3;
        spawner.coinsPooled = 8;
        spawner.copSpawnSfx = Many(7, i => new AudioClip());
        spawner._speaker = speaker;

        fever.feverMeter = feverMeter;
        challenges.goals = goals;
        challenges.labels = challengeLabels;
        movement.hpMeter = hpMeter;
        movement.gameManagerScript = game;

        // the shop panel, off until the shop button opens it
        GameObject shopPanel = Obj("shop", null, false);
        Transform cars = Obj("cars", Obj("carsView", shopPanel.transform).transform).transform;
        Many(59, i => Add<MeshRenderer>("car" + i, cars));
        shop shop = shopPanel.AddComponent<shop>();
        shop.scrollScript = shopPanel.AddComponent<ScrollSnapRect>();
        shop.coinUIFx = coinUIFx;
        shop.coinUIFxSpawnLoc = Obj("coinUIFxSpawnLoc", shopPanel.transform).transform;
        shop.coinLabel = Label("coinLabel", shopPanel.transform, "0");
        shop.boughtCars = new List<int> { 0, 1 };
        shop.fbBtn = Obj("fbBtn", shopPanel.transform);
        shop.instaBtn = Obj("instaBtn", shopPanel.transform);
        shop.buyBtn = Obj("buyBtn", shopPanel.transform);
        shop.equipBtn = Obj("equipBtn", shopPanel.transform);
        shop.adUnlockBtn = Obj("adUnlockBtn", shopPanel.transform);
        Label("adUnlockLabel", Obj("adUnlockBtnFace", shop.adUnlockBtn.transform).transform);
        shop.adCarEquipBtn = Obj("adCarEquipBtn", shopPanel.transform);
        shop.earnBtn = Obj("earnBtn", shopPanel.transform);
        foreach(string button in new[] { "previousBtn", "nextBtn", "playBtn" }) Obj(button, shopPanel.transform);
        shop.btnSfx = Many(3, i => new AudioClip());
        shop.rewardSfx = shop.unlockSfx = new AudioClip();
        shop.bgColor = new[] { new Color(0.2f, 0.6f, 1f), new Color(1f, 0.8f, 0.2f) };
        shop.adUnlockableChars = new List<int>(adUnlockableCars);
        shop._cam = cam;
        shop.fb_IOS = shop.fb_Android = "fb://page/publisher";
        shop.fb_default = "https://www.facebook.com/publisher";
        shop.insta_IOS = shop.insta_Android = "instagram://user?username=publisher";
        shop.insta_default = "https://www.instagram.com/publisher";
    }

    static GameObject Obj(string name, Transform parent, bool active = true)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent);
        g.SetActive(active);
        return g;
    }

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
        Many(count, i => Obj(name + i, points).transform.localPosition = new Vector3(radius * (float)Math.Cos(i), 0f, radius * (float)Math.Sin(i)));
        return points;
    }

    static T[] Many<T>(int count, Func<int, T> make) => Enumerable.Range(0, count).Select(make).ToArray();
}
