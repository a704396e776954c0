using UnityEngine;
using Xunit;

public class RunTests : SceneTest
{
    [Fact]
    public void StartedRunScoresAndSendsCops()
    {
        game.startGame();
        Engine.Step(3f);
        Assert.Equal(3, game.score);
        Assert.Equal(3, ES2.Load<int>("highScore"));
        Assert.Equal("3", game.gameScoreLabel.text);
        Assert.Equal(4, PoolBoss.PoolItemInfoByName("cop").SpawnedClones.Count);
        Assert.Equal(3, PoolBoss.PoolItemInfoByName("coin").SpawnedClones.Count);
    }
}
