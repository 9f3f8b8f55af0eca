// Tests load the example's scenes and play them through the host's commands; the engine's state is static, so one test at a time.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Engine.Reset();
        Application.persistentDataPath = Directory.CreateTempSubdirectory("cracknorth-").FullName;
    }

    public void Dispose() => Engine.Reset();

    protected static string Do(params string[] commands) => string.Join("\n", commands.Select(Host.Do));

    // The main menu, as the program starts.
    protected static void StartMenu(int seed = 1) => Host.Start(seed);

    // The game scene, past its intro dialogues, with the player's controls on.
    protected static void StartGame(int seed = 1)
    {
        Host.Start(seed);
        SceneManager.LoadScene(1);
        Do("wait 0.5");
        for (int i = 0; i < 20 && DialogueManager.Instance.IsVisible; i++)
            Do("key continue");
        Do("wait 1");
    }

    protected static T Get<T>(string name) => Host.Find(name).GetComponent<T>();
}
