using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: builds the splash, or the scene named on the command line, and runs frames that the
/// commands on stdin drive.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "splash");
        string line;
        while (!Engine.m_quit && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    /// <summary>
    /// Loads the scene with no pads or sticks, and a fixed seed so that typed commands replay.
    /// </summary>
    public static void Start(string scene)
    {
        Scenes.Register();
        Engine.m_quit = false;
        Input.m_pads.Clear();
        Input.m_axes.Clear();
        UnityEngine.Random.InitState(0);
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    public static void Command(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "pad":
                Input.m_pads.Add(rest);
                break;
            case "pads":
                Input.m_pads.Clear();
                break;
            case "axis":
                int last = rest.LastIndexOf(' ');
                Input.m_axes[rest.Substring(0, last)] = float.Parse(rest.Substring(last + 1), CultureInfo.InvariantCulture);
                break;
            case "down":
                Input.Press(Enum.Parse<KeyCode>(rest, true));
                break;
            case "up":
                Input.Release(Enum.Parse<KeyCode>(rest, true));
                break;
            case "wait":
                int frames = (int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / Engine.FRAME);
                for (int i = 0; i < frames && !Engine.m_quit; i++)
                {
                    Engine.Frame();
                    if (Engine.m_quit)
                    {
                        Console.WriteLine("quit");
                    }
                }
                break;
            case "show":
                foreach (GameObject root in Engine.m_roots)
                {
                    Show(root, "");
                }
                break;
            case "":
                break;
            default:
                if (!words[0].StartsWith("#"))
                {
                    Console.Error.WriteLine("unknown command: " + line);
                }
                break;
        }
    }

    // Each active object, indented under its parent, with what a player would see of it.
    static void Show(GameObject go, string indent)
    {
        if (!go.activeSelf)
        {
            return;
        }
        string line = indent + go.name + " " + (Vector2)go.transform.position;
        SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
        if (sr != null)
        {
            line += " sprite " + sr.sprite.name + " " + sr.color;
        }
        Text text = go.GetComponent<Text>();
        if (text != null)
        {
            line += " text \"" + text.text + "\"";
        }
        Image image = go.GetComponent<Image>();
        if (image != null)
        {
            line += " image " + image.sprite.name;
        }
        LineRenderer ring = go.GetComponent<LineRenderer>();
        if (ring != null)
        {
            line += " ring " + ring.positionCount;
        }
        Console.WriteLine(line);
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Show(go.transform.GetChild(i).gameObject, indent + "  ");
        }
    }
}
