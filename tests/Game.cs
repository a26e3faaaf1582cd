using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the example's scenes as a player would, through typed commands.
static class Game
{
    static Game()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", Path.GetTempFileName());
    }

    public static void Start(string scene, bool demo = false, params string[] pads)
    {
        SplashManager.demoMode = demo;
        PlayerController.bTutorialRunning = false;
        Program.Start(scene);
        foreach (string pad in pads)
        {
            Run("pad " + pad);
        }
        Run("wait 0.05");
    }

    public static void Run(string commands)
    {
        foreach (string line in commands.Split('\n'))
        {
            Program.Command(line);
        }
    }

    // Presses and releases a key, then lets the game run.
    public static void Tap(string key, float wait = 0.3f)
    {
        Run("down " + key + "\nwait 0.05\nup " + key + "\nwait " + wait);
    }

    // Pushes a stick and lets it go, as the menu wants.
    public static void Push(string axis, int value)
    {
        Run("axis " + axis + " " + value + "\nwait 0.15\naxis " + axis + " 0\nwait 0.15");
    }

    public static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    public static T Get<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    // Sets a pickup down on a player, as if the player had walked onto it.
    public static void PutOn(string tag, string player)
    {
        GameObject.FindGameObjectWithTag(tag).transform.position = Find(player).transform.position;
        Run("wait 0.05");
    }

    public static string Sprite(string name)
    {
        return Get<SpriteRenderer>(name).sprite.name;
    }
}
