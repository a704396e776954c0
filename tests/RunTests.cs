/*
 * Runs the game scene through Engine and checks a run from launch to sharing: saved values
 * restored at launch, scoring, cops and coins appearing, fever, challenges, pause and resume,
 * scene reloads, the screenshot and the tutorial hand. Every test inherits SceneTest, so it starts
 * with a save folder of its own and a launched scene; values written with ES2 before a second
 * Launch are what the relaunched game reads. Game state is read through game, which Loaded
 * refreshes after each scene load, and the stubbed services' printed lines are checked in output.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests : SceneTest
{
    [Fact]
    public void LaunchRestoresSavesAndOffersMysteryBox()
    {
        // These saves only take effect through the Launch below; 250 coins is above the 199 that
        // ShopTests shows is too few for the mystery box to be offered.
        ES2.Save(250, "coin");
        ES2.Save(40, "highScore");
        ES2.Save(0, "equippedCar");
        ES2.Save(new List<int> { 0, 7 }, "purchase?tag=cars");
        Launch();
        Assert.Equal("250", game.coinLabel[0].text);
        Assert.Equal("40", game.highScoreLabel.text);
        Assert.Equal("car7", game.activePlayerSkin.name);
        Assert.True(game.shopIndicator.activeSelf && game.mysteryBoxPanel.activeSelf);
    }

    [Fact]
    public void RunScoresSendsCopsAndCoinsAndSteers()
    {
        game.startGame();
        Engine.Press(false);
        Engine.Step(3.5f);
        // With a fresh save folder, a saved high score of 3 right after 3.5 seconds shows it is
        // written during the run, not only when it ends.
        Assert.Equal(3, game.score);
        Assert.Equal(3, ES2.Load<int>("highScore"));
        Assert.Equal("3", game.gameScoreLabel.text);
        // The counts are of active clones per prefab name in the pool, so despawned clones do not
        // count.
        Assert.Equal(4, PoolBoss.PoolItemInfoByName("cop").SpawnedClones.Count);
        Assert.Equal(4, PoolBoss.PoolItemInfoByName("coin").SpawnedClones.Count);
        Assert.False(game.controlTut.activeSelf);
        // Only the sign of the turn after Press(false) is checked, not its size.
        Assert.True(game.player.transform.eulerAngles.y > 0f);
    }

    [Fact]
    public void SpawnerAddsCopsPastScoresAndKeepsCoinsToThePool()
    {
        game.startGame();
        Engine.Step(30f);
        Assert.Equal(8, PoolBoss.PoolItemInfoByName("coin").SpawnedClones.Count);
        // The steps run one after another in the same run, so counts add up: a score past 201
        // gives one cop1, past 451 two, then 751 one cop2 and 1001 one cop3.
        foreach((int score, string cop, int count) in new[] { (201, "cop1", 1), (451, "cop1", 2), (751, "cop2", 1), (1001, "cop3", 1) })
        {
            game.score = score;
            Engine.Step(1f);
            Assert.Equal(count, PoolBoss.PoolItemInfoByName(cop).SpawnedClones.Count);
        }
    }

    [Fact]
    public void CoinsFillFeverWhichGivesBonusesUntilItEnds()
    {
        game.startGame();
        Engine.Step(0.1f);
        // No coins are saved beforehand, so eleven spawned and touched coins give exactly 11
        // saved, and that many is enough to start fever.
        for(int i = 0; i < 11; i++)
        {
            game.GetComponent<spawner>().spawnCoin();
            Program.Touch("coin");
        }
        Engine.Step(1f);
        Assert.Equal(11, ES2.Load<int>("coin"));
        Assert.Equal(3, PoolBoss.PoolItemInfoByName("coin").SpawnedClones.Count);
        Assert.True(game.feverScript.isFever);
        Assert.Equal("X1", game.feverLabel.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text);
        // Fever is over 4.5 seconds later and the multiplier is back to 0.
        Engine.Step(4.5f);
        Assert.False(game.feverScript.isFever);
        Assert.Equal(0, game.feverMultiplier);
    }

    [Fact]
    public void ChallengeProgressIsCappedAndKept()
    {
        // Worked example of the cap: 59 saved plus one touched coin gives 60, which the label
        // after the reload shows as 60/60, the goal of challenge 1.
        ES2.Save(59, "challenge?tag=1");
        Launch();
        game.startGame();
        Engine.Step(2.5f);
        Program.Touch("coin");
        Assert.Equal(60, ES2.Load<int>("challenge?tag=1"));
        Assert.Equal(1, ES2.Load<int>("challenge?tag=2"));
        Assert.Equal(2, ES2.Load<int>("challenge?tag=6"));
        Assert.Equal(2, ES2.Load<int>("challenge?tag=8"));
        game.restartGame();
        Loaded();
        Assert.Equal("60/60", Get<TextMeshProUGUI>("challengeLabel1").text);
    }

    [Fact]
    public void PauseFreezesTheRunAndResumeCountsDown()
    {
        game.startGame();
        Engine.Step(1.5f);
        // The score of 1 earned in the first 1.5 seconds does not grow during the 2 paused
        // seconds.
        Engine.Pause(true);
        Engine.Step(2f);
        Assert.Equal(1, game.score);
        Assert.True(game.resumePanel.activeSelf);
        Engine.Pause(false);
        // 1.1 seconds after unpausing the countdown shows 1; 1.5 seconds later the panel is gone
        // and the run has scored again.
        Engine.Step(1.1f);
        Assert.Equal("1", game.resumeLabel.text);
        Engine.Step(1.5f);
        Assert.False(game.resumePanel.activeSelf);
        Assert.Equal(2, game.score);
    }

    [Fact]
    public void RestartAndOpenGameLoadTheSceneWithTheEquippedCar()
    {
        game.startGame();
        Engine.Step(2f);
        game.restartGame();
        // Loaded steps one frame so the restart's scene load takes effect before game is read
        // again.
        Loaded();
        Assert.False(game.gameStarted);
        Assert.Equal(0, game.score);
        Program.Find("shop").SetActive(true);
        Engine.Step(0.1f);
        gameManager before = game;
        Get<shop>("shop").equip();
        Get<shop>("shop").openGame();
        Loaded();
        // The old gameManager compares equal to null through the stub's == on destroyed objects,
        // showing the scene was loaded anew.
        Assert.True(before == null);
        Assert.Equal("car1", game.activePlayerSkin.name);
    }

    [Fact]
    public void ScreenshotShareLeaderboardAndLinks()
    {
        game.startGame();
        // 5000 plus the point scored in 1.1 seconds gives 5001, the number on the share canvas and
        // in the shared text.
        game.score = 5000;
        Engine.Step(1.1f);
        game.TakeScreenShot();
        Assert.Equal("5001", game.shareCanvas.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("1024x1024 picture", game.shareBtnImage.sprite.name);
        game.share();
        game.showLeadersboard();
        game.publisher();
        game.rateUs();
        // The lines must come in the order of the four calls above: share, leaderboard, publisher
        // link, store link.
        Assert.EndsWith("share: 1024x1024 picture, \"My score: 5001\"\nleaderboard highscore: best 5001\nopen link: http://publisher.example/\n" +
            "open link: https://play.google.com/store/apps/details?id=YOUR_PACKAGE_NAME\n", output.ToString());
    }

    [Fact]
    public void TutorialHandCyclesItsFrames()
    {
        Image hand = Get<Image>("controlTut");
        List<string> frames = new List<string>();
        // Samples fall at 0.125, 0.225, 0.325 and 0.425 seconds, between multiples of 0.1, and
        // show the three frames wrapping back to hand0.
        Engine.Step(0.125f);
        for(int i = 0; i < 4; i++, Engine.Step(0.1f)) frames.Add(hand.sprite.name);
        Assert.Equal(new[] { "hand0", "hand1", "hand2", "hand0" }, frames);
    }
}
