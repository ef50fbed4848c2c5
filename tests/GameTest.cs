using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine, the start's own registration, and the console's commands.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Host.Reset();
        Host.Out = null;
    }

    /// <summary>Boots as the start does, with PlayerPrefs in memory (or in the file given).</summary>
    protected static void Start(string scene, string prefsFile = null) => Startup.Boot(prefsFile, scene);

    protected static void Run(params string[] lines)
    {
        foreach (var line in lines) Commands.Run(line);
    }

    protected static bool Active(string name) => Host.Find(name).activeInHierarchy;

    protected static string Text(string name) => Get<Text>(name).text;

    /// <summary>Degrees the object turns about the vertical axis in one frame.</summary>
    protected static float TurnPerFrame(Component c)
    {
        float before = c.transform.eulerAngles.y;
        Host.Step();
        return (c.transform.eulerAngles.y - before + 540) % 360 - 180;
    }

    protected static T Get<T>(string objectName = null) where T : Component
    {
        foreach (var g in Host.AllObjects)
            if ((objectName == null || g.name == objectName) && g.GetComponent<T>() != null) return g.GetComponent<T>();
        throw new InvalidOperationException("no " + typeof(T).Name + " on " + objectName);
    }
}
