using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The scripts share static state: PlayerPrefs, EventManager, AdsManager.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a first run of the game, through the scenes the start builds, and plays it
/// with the start's own commands.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        MainMenuScipt.isSplashShown = false;
        AdsManager.ggType = AdsManager.moreType = 1;
        ExcavatorDiging.isdigg = false;
    }

    protected static void Start()
    {
        Scenes.Start();
        Do("wait 0.1");
    }

    protected static void Open(int scene)
    {
        Start();
        Load(scene);
    }

    protected static void Load(int scene)
    {
        SceneManager.LoadScene(scene);
        Do("wait 0.1");
    }

    protected static void Do(params string[] lines)
    {
        foreach (string line in lines) Host.Do(line);
    }

    // What the commands wrote to the console: pages opened, sounds played, logs.
    protected static string Said(params string[] lines)
    {
        TextWriter console = Console.Out;
        StringWriter said = new StringWriter();
        Console.SetOut(said);
        try
        {
            Do(lines);
        }
        finally
        {
            Console.SetOut(console);
        }
        return said.ToString();
    }

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    protected static bool Shown(string name) => GameObject.Find(name) != null;

    protected static string TextOf(string name) => GameObject.Find(name).GetComponent<Text>().text;

    protected static float ScaleOf(string name) => GameObject.Find(name).transform.localScale.x;
}
