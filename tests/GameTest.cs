using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection { }

/// <summary>Each test starts as a player's build from cleared PlayerPrefs in a file of its own and reads what the game prints.</summary>
[Collection("engine")]
public abstract class GameTest
{
    readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests-PlayerPrefs.txt");
        PlayerPrefs.DeleteAll();
        Debug.isDebugBuild = false;
        Console.SetOut(output);
    }

    protected string Log => output.ToString();
    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static int Pref(string key) => PlayerPrefs.GetInt(key);
    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    protected static string Anim(string name) => Find(name).GetComponentInChildren<Animator>().currentState;
    protected static Vector3 At(string name) => Find(name).transform.position;
    protected static void Wait(float seconds) => Host.Wait(seconds);
    protected static void Key(KeyCode key) => Host.Key(key);
    protected static void Click(string name) => Assert.True(Host.Click(name), name);
    protected static void Swipe(string name, float dx, float dy) => Assert.True(Host.Swipe(name, dx, dy), name);

    /// <summary>Loads the scene as the player starts it; a level's help is closed.</summary>
    protected static void Start(string scene)
    {
        Host.Start(scene);
        if (Find("CloseHelp") != null && scene.Length == 1) Click("CloseHelp");
    }
}
