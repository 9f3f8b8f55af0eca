// Tests load the example's scenes and play them through the host's commands; the engine's state is static, so one test at a time.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Engine.Reset();
        // Each test gets its own new temporary folder, so files one test saves are never seen by
        // the next.
        Application.persistentDataPath = Directory.CreateTempSubdirectory("cracknorth-").FullName;
    }

    /// <summary>
    /// The engine is reset on the way out as well, so a failing test cannot leave its static state
    /// to the next one.
    /// </summary>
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
        CloseDialogue();
        Do("wait 1");
    }

    // Continues the dialogue shown until it ends.
    protected static void CloseDialogue()
    {
        // The 30-press bound stops a dialogue that never closes from hanging the test; the
        // caller's asserts catch that case.
        for (int i = 0; i < 30 && DialogueManager.Instance.IsVisible; i++)
            Do("key continue");
    }

    // The line of the dialogue just started, typed out at once.
    protected static string Said()
    {
        // The half second lets the line start typing, and one continue press finishes it. This
        // gives null if that press ended the dialogue instead.
        Do("wait 0.5", "key continue");
        return DialogueManager.Instance.IsVisible ? Get<Text>("DialogueText").text : null;
    }

    protected static T Get<T>(string name) => Host.Find(name).GetComponent<T>();
}
