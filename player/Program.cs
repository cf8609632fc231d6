// The start, in place of the Unity player: builds the scene's root objects, runs frames in real time and takes the user's commands.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
    /// <summary>Objects that the scene holds hidden until the game shows them.</summary>
    static readonly string[] Hidden =
    {
        "ConfigPanel", "LoginPanel", "HomePanel", "HomePanel/Store", "HomePanel/Option",
        "InteractPanel", "InteractPanel/Heart", "InteractPanel/HeadView/SourceItem",
        "GamePanel/DialogPanel", "GamePanel/DialogPanel/SourceItem", "GamePanel/ChoosePanel", "GamePanel/PausePanel",
        "GamePanel/LoadPanel", "GamePanel/ResultPanel", "GamePanel/DebugPanel", "MsgPanel", "TipPanel", "NetBox"
    };

    /// <summary>
    /// Builds the scene's roots as the scene would: UIRoot; Logic with MainControl, MsgSend and Test;
    /// Android with AndroidLogic and Channel; the fade object. Inspector values come from the arguments
    /// --channel CODE, --force-login ID and --debug.
    /// </summary>
    public static void Build(string[] args)
    {
        GameObject uiRoot = new GameObject("UIRoot") { tag = "UIRoot" };
        // NGUI's UIRoot scales the screen's 320 pixels to 2 world units.
        uiRoot.transform.localScale = Vector3.one * (2f / Screen.height);
        foreach (string path in Hidden)
            uiRoot.transform.Find(path).gameObject.SetActive(false);
        GameObject logic = new GameObject("Logic") { tag = "Logic" };
        MainControl main = logic.AddComponent<MainControl>();
        logic.AddComponent<MsgSend>();
        logic.AddComponent<Test>();
        GameObject android = new GameObject("Android") { tag = "Android" };
        AndroidLogic androidLogic = android.AddComponent<AndroidLogic>();
        Channel channel = android.AddComponent<Channel>();
        new GameObject("Fade").AddComponent<SceneFadeInOut>();
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--channel")
                channel.channel = (Channel.ChannelCode)Enum.Parse(typeof(Channel.ChannelCode), args[++i], true);
            else if (args[i] == "--force-login")
            {
                androidLogic.ForceLogin = true;
                androidLogic.UserID = args[++i];
            }
            else if (args[i] == "--debug")
                main.debugModel = true;
        }
    }

    /// <summary>The checkout: the folder above this program that holds Assets/.</summary>
    static string Root()
    {
        DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(dir.FullName, "Assets")))
            dir = dir.Parent;
        return dir.FullName;
    }

    public static void Main(string[] args)
    {
        string root = Root();
        // The game keeps its story data four folders above persistentDataPath: here .play/Constellation.
        Host.Reset(Path.Combine(root, "Assets"), Path.Combine(root, ".play", "config", "unity3d", "Studio", "Constellation"));
        if (Environment.GetEnvironmentVariable("GAME_SERVER") == null)
            Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:8080");
        Build(args);

        BlockingCollection<string> commands = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                commands.Add(line);
            commands.CompleteAdding();
        }) { IsBackground = true }.Start();

        Stopwatch clock = Stopwatch.StartNew();
        double last = 0, waitUntil = 0;
        while (!Application.isQuitting)
        {
            Thread.Sleep(15);
            double now = clock.Elapsed.TotalSeconds;
            Host.Frame((float)(now - last));
            last = now;
            string command;
            if (now < waitUntil || !commands.TryTake(out command))
            {
                if (commands.IsCompleted && now >= waitUntil)
                    Application.Quit();
                continue;
            }
            string[] parts = command.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            string verb = parts.Length > 0 ? parts[0] : "";
            bool done = true;
            if (verb == "click" && parts.Length > 1)
                done = Host.Click(parts[1]);
            else if (verb == "type" && parts.Length > 2)
                done = Host.Type(parts[1], parts[2]);
            else if (verb == "key" && parts.Length > 1)
                done = Host.Key(parts[1]);
            else if (verb == "wait" && parts.Length > 1)
                waitUntil = now + double.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
            else if (verb == "show")
                Console.Write("---- screen at " + now.ToString("0.0") + " s\n" + Host.Screen());
            else if (verb == "quit")
                Application.Quit();
            else if (verb != "")
                Console.WriteLine("commands: click PATH, type PATH TEXT, key C, wait SECONDS, show, quit");
            if (!done)
                Console.WriteLine("can't: " + command.Trim());
        }
    }
}
