/*
 * Checks cop hits, health, the revive offer and game over. car looks the player up again on each
 * use, so it follows the reloaded scene; each run starts, steps 3.1 seconds and is then hit by
 * cops.
 */
using UnityEngine;
using Xunit;

public class WreckTests : SceneTest
{
    playerMovement car => Get<playerMovement>("player");

    [Fact]
    public void CopsTakeHealthUntilGameOverWithAnInterstitialEveryThird()
    {
        // Each of three runs loses health 3 to 2 to 0 on cop hits, offers a revive, reaches game
        // over 4 seconds later and reloads; only the third game over shows an interstitial.
        for(int run = 1; run <= 3; run++)
        {
            game.startGame();
            Engine.Step(3.1f);
            Program.Touch("cop");
            Assert.Equal(2, car.health);
            Assert.True(game.player.transform.GetChild(2).GetChild(0).gameObject.activeSelf);
            Touch("cop", 2);
            Assert.True(game.player.transform.GetChild(2).GetChild(1).gameObject.activeSelf);
            Assert.Single(PoolBoss.PoolItemInfoByName("cop").SpawnedClones);
            Engine.Step(1.1f);
            Assert.Equal(0f, car.hpMeter.GetChild(0).localScale.x);
            Assert.True(game.revivePanel.activeSelf);
            Engine.Step(4f);
            Assert.True(game.gameoverPanel.activeSelf);
            Assert.Equal(4, PoolBoss.PoolItemInfoByName("cop").SpawnedClones.Count);
            Assert.Equal(run == 3, output.ToString().Contains("ad: interstitial"));
            game.restartGame();
            Loaded();
        }
    }

    [Fact]
    public void ReviveOnceByAdThenInvincibleThenStraightToGameOver()
    {
        game.startGame();
        Engine.Step(3.1f);
        Touch("cop", 3);
        Engine.Step(1.1f);
        // The ad revive gives back all 3 health and a hit just after takes none; a second wreck
        // goes to game over with no revive offer.
        game.showRewardedAdForRevive();
        Assert.Equal(3, car.health);
        Assert.True(game.gamePanel.activeSelf && game.player.activeSelf && !game.revivePanel.activeSelf);
        Program.Touch("cop");
        Assert.Equal(3, car.health);
        Engine.Step(3.1f);
        Touch("cop", 3);
        Engine.Step(1.1f);
        Assert.True(game.gameoverPanel.activeSelf);
        Assert.False(game.revivePanel.activeSelf);
    }
}
