using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// each test starts the game on the example's scene, with saves of its own; what it prints is kept in output
public abstract class SceneTest : IDisposable
{
    protected readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    protected gameManager game;

    protected SceneTest()
    {
        // A fresh folder per test keeps saves from leaking between tests, and Dispose deletes it.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "carchase-" + Guid.NewGuid());
        // Console output is shared by the whole process, so tests must not run in parallel.
        Console.SetOut(output);
        Launch();
    }

    protected void Launch()
    {
        Engine.Start(SceneBuilder.Build);
        Loaded();
    }

    // the frame in which a scene load takes effect
    protected void Loaded()
    {
        Engine.Step(Engine.frame);
        game = Get<gameManager>("gameManager");
    }

    protected static T Get<T>(string name) => Program.Find(name).GetComponent<T>();

    protected static void Touch(string name, int times)
    {
        for(int i = 0; i < times; i++) Program.Touch(name);
    }

    public void Dispose()
    {
        // The console is restored before the assert, so a failure leaves it as it was.
        Console.SetOut(console);
        Directory.Delete(Application.persistentDataPath, true);
        Assert.True(Engine.errors == 0, output.ToString());
    }
}
