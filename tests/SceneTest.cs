using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// each test starts the game on the example's scene, with saves of its own
public abstract class SceneTest : IDisposable
{
    protected gameManager game;

    protected SceneTest()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "carchase-" + Guid.NewGuid());
        Launch();
    }

    protected void Launch()
    {
        Engine.Start(SceneBuilder.Build);
        Engine.Step(Engine.frame);
        game = Get<gameManager>("gameManager");
    }

    protected static T Get<T>(string name) => Program.Find(name).GetComponent<T>();

    public void Dispose()
    {
        Assert.Equal(0, Engine.errors);
        if(Directory.Exists(Application.persistentDataPath)) Directory.Delete(Application.persistentDataPath, true);
    }
}
