// The start: does Unity's part. It builds the scenes in code (blank sprites), starts the score
// server stand-in on loopback, loads a scene and runs it from typed commands, one a line:
// click BUTTON | send OBJECT METHOD | key Escape | wait SECONDS | show | quit
using System;
using System.Globalization;
using System.Linq;
using Assets.Scripts.Select;
using UnityEngine;
using UnityEngine.UI;

public static class Example
{
    static ScoreServer.Server server;

    /// <summary>Scenes in build order, and Global's URLs pointed at the score server stand-in.</summary>
    public static void Init()
    {
        if (server != null)
        {
            return;
        }
        Host.AddScene("Menu", MenuScene.Build);
        Host.AddScene("Select", () => { });
        Host.AddScene("Game", GameScene.Build);
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Piece"));
        server = new ScoreServer.Server();
        string url = server.Start();
        Global.url_up = Global.url_up.Replace("http://score.example:8089", url);
        Global.url_top = Global.url_top.Replace("http://score.example:8089", url);
        Global.url_get = Global.url_get.Replace("http://score.example:8089", url);
    }

    /// <summary>A fresh start of the scene, at the level given (from 1), with the prefs of the file if one is given; Random
    /// always starts from the same seed, so a session typed twice plays the same.</summary>
    public static void Start(string scene, int level = 1, string prefs = null)
    {
        Init();
        Host.Reset();
        Host.Seed(1);
        if (prefs != null)
        {
            Host.LoadPrefs(prefs);
        }
        SelectController.levelSelect = level - 1;
        Host.LoadScene(scene);
    }

    /// <summary>Runs one command; answers what it prints.</summary>
    public static string Execute(string line)
    {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return "";
        }
        switch (words[0])
        {
            case "click":
                return Host.Click(words[1]) ? "" : "no touchable button " + words[1];
            case "send":
                GameObject target = Host.Find(words[1]);
                if (target == null)
                {
                    return "no object " + words[1];
                }
                target.SendMessage(words[2]);
                Host.Frame();
                return "";
            case "key":
                Host.Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                Host.Frame();
                return "";
            case "wait":
                Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return "";
            case "show":
                return Show();
            default:
                return "commands: click BUTTON | send OBJECT METHOD | key Escape | wait SECONDS | show | quit";
        }
    }

    /// <summary>The plain renderer: active objects with position, rotation when not 0, sprite and text.</summary>
    public static string Show()
    {
        return string.Join(Environment.NewLine, Host.Objects().Where(g => g.activeInHierarchy && (g.GetComponent<SpriteRenderer>()?.sprite != null
            || g.GetComponent<Image>() != null || g.GetComponent<Text>() != null)).Select(g =>
            {
                Sprite sprite = g.GetComponent<SpriteRenderer>()?.sprite ?? g.GetComponent<Image>()?.sprite;
                Text text = g.GetComponent<Text>();
                float angle = (g.transform.eulerAngles.z % 360 + 360) % 360;
                return string.Format(CultureInfo.InvariantCulture, "{0} ({1:F2}, {2:F2}){3}{4}{5}", g.name, g.transform.position.x, g.transform.position.y,
                    angle != 0 ? " " + angle.ToString("F0", CultureInfo.InvariantCulture) + "°" : "", sprite != null ? " [" + sprite.name + "]" : "", text != null && text.enabled ? " \"" + text.text + "\"" : "");
            }));
    }

    public static void Main(string[] args)
    {
        string prefs = System.IO.Path.Combine(AppContext.BaseDirectory, "prefs.txt");
        Start(args.Length > 0 ? args[0] : "Menu", args.Length > 1 ? int.Parse(args[1]) : 1, prefs);
        Console.WriteLine("Scene " + (args.Length > 0 ? args[0] : "Menu") + " loaded. Type help for the commands.");
        string line;
        while (!Host.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string answer = Execute(line);
            if (answer.Length > 0)
            {
                Console.WriteLine(answer);
            }
        }
        Host.SavePrefs(prefs);
    }
}
