using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is global, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the game through the host's typed commands, from a fresh engine and empty
/// prefs, with a seeded level; the log lines it printed are in `log`.
/// </summary>
public abstract class Play
{
    protected readonly StringWriter log = new StringWriter();

    protected Play()
    {
        Console.SetOut(log);
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(7);
        Host.Start();
    }

    protected void Do(params string[] commands)
    {
        foreach (string command in commands)
            Host.Run(command);
    }

    protected static T Find<T>(string tag) where T : Component
    {
        return GameObject.FindWithTag(tag).GetComponent<T>();
    }

    // The newest active, untagged object of that name, such as a copy made by Instantiate.
    protected static GameObject Named(string name)
    {
        return GameObject.FindGameObjectsWithTag("Untagged").LastOrDefault(o => o.name == name);
    }

    protected static ButtonCanvas Canvas
    {
        get { return Find<ButtonCanvas>("ButtonCanvas"); }
    }

    protected static GameController Level
    {
        get { return Find<GameController>("GameController"); }
    }

    protected static GameObject Platform(int n)
    {
        return Level.platformParent.transform.GetChild(n).gameObject;
    }

    protected int Count(string text)
    {
        return log.ToString().Split('\n').Count(line => line.Contains(text));
    }
}
