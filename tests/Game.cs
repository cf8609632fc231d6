// Test helper: a game started in-process as the player starts it, with its own save folder and game server stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Game : IDisposable
{
    static readonly string Root = FindRoot();
    public readonly string SaveDir;
    public readonly int Port;
    public Server Server;

    /// <summary>A first start, with a server of its own.</summary>
    public Game(params string[] args) : this(null, args)
    {
    }

    Game(Game before, string[] args)
    {
        // Four folders deep: the game keeps its story data four folders above persistentDataPath.
        SaveDir = before != null ? before.SaveDir : Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"), "a", "b", "c", "d");
        Port = before != null ? before.Port : FreePort();
        Server = before != null ? before.Server : null;
        if (Server == null)
            StartServer();
        Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + Port);
        ResetStatics();
        Host.Reset(Path.Combine(Root, "Assets"), SaveDir);
        Program.Build(args);
        Run(0.2f);
    }

    /// <summary>Quits as the player does and starts again on the same save folder and server.</summary>
    public Game Restart(params string[] args)
    {
        Application.Quit();
        return new Game(this, args);
    }

    public void StartServer(string version = "1.1")
    {
        Server = new Server(Port, version);
        Server.Start();
    }

    public void Dispose()
    {
        Server.Stop();
        try
        {
            Directory.Delete(Path.GetFullPath(Path.Combine(SaveDir, "../../../..")), true);
        }
        catch (DirectoryNotFoundException)
        {
        }
    }

    static string FindRoot()
    {
        string dir = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "Assets")))
            dir = Path.GetDirectoryName(dir);
        return dir;
    }

    static int FreePort()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>The game's static state as a new process has it.</summary>
    static void ResetStatics()
    {
        foreach (Type t in typeof(MainControl).Assembly.GetTypes())
        {
            if (t.IsDefined(typeof(CompilerGeneratedAttribute), false))
                continue;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly)
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            if (t.TypeInitializer == null)
                continue;
            // Reflection won't run a type initializer twice; a call from IL does.
            DynamicMethod again = new DynamicMethod("cctor", null, Type.EmptyTypes, t.Module, true);
            ILGenerator il = again.GetILGenerator();
            il.Emit(OpCodes.Call, t.TypeInitializer);
            il.Emit(OpCodes.Ret);
            again.Invoke(null, null);
        }
    }

    /// <summary>Runs frames of a tenth of a second for that much game time.</summary>
    public void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += 0.1f)
            Host.Frame(0.1f);
    }

    /// <summary>Runs short frames in real time until the condition holds (HTTP takes real time).</summary>
    public void Until(Func<bool> condition)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(clock.Elapsed.TotalSeconds < 15, "timed out; the screen:\n" + Screen + "the log:\n" + string.Join("\n", UnityEngine.Debug.Lines));
            Host.Frame(0.02f);
            Thread.Sleep(2);
        }
    }

    public string Screen
    {
        get { return Host.Screen(); }
    }

    /// <summary>Whether the screen lists the object at that path.</summary>
    public bool Shows(string path)
    {
        foreach (string line in Screen.Split('\n'))
            if (line == path || line.StartsWith(path + "  "))
                return true;
        return false;
    }

    /// <summary>Clicks a shown button, then lets half a second of game time pass.</summary>
    public void Click(string path)
    {
        Assert.True(Host.Click(path), "no button " + path + " on the screen:\n" + Screen);
        Run(0.5f);
    }

    public string Label(string path)
    {
        return ViewGlobal.UIRoot.transform.Find(path).GetComponent<UILabel>().text;
    }

    public string Message
    {
        get { return ViewGlobal.UIRoot.transform.Find("MsgPanel").gameObject.activeSelf ? Label("MsgPanel/Content/Label") : null; }
    }

    /// <summary>Waits until no request is out.</summary>
    public void Idle()
    {
        Until(() => !ViewGlobal.UIRoot.transform.Find("NetBox").gameObject.activeSelf);
    }

    public void Login()
    {
        Until(() => Shows("LoginPanel/Btn_Login"));
        Click("LoginPanel/Btn_Login");
        Until(() => Shows("HomePanel/BottomNav/Btn_Home") || PlotManage.InGame);
    }

    /// <summary>Clicks through the story on screen, taking the button at its choice, until the result shows.</summary>
    public void Play(string button)
    {
        Until(() => PlotManage.InGame);
        for (int i = 0; i < 30 && !Shows("GamePanel/ResultPanel/Btn_Home"); i++)
        {
            if (Shows("GamePanel/ChoosePanel/Btns/" + button))
                Click("GamePanel/ChoosePanel/Btns/" + button);
            else
                Click("GamePanel/DialogPanel/ClickArea");
        }
        Idle();
    }

    /// <summary>A first login: the guide played to its good ending, back on the home screen.</summary>
    public void Home()
    {
        Login();
        Play("1");
        Click("GamePanel/ResultPanel/Btn_Home");
    }

    /// <summary>Chapter 1 entered from home and played to the ending of that button, then back home.</summary>
    public void PlayChapter1(string button)
    {
        Click("HomePanel/Home/Des/Info/Btn_Enter");
        Play(button);
        Click("GamePanel/ResultPanel/Btn_Home");
    }

    /// <summary>Posts the fields to the server as the game does; the data of its answer.</summary>
    public Hashtable Post(string path, Hashtable fields)
    {
        using (HttpClient http = new HttpClient())
        {
            FormUrlEncodedContent form = new FormUrlEncodedContent(new Dictionary<string, string> { { "msg", NGUIJson.jsonEncode(fields) } });
            string reply = http.PostAsync("http://127.0.0.1:" + Port + path, form).Result.Content.ReadAsStringAsync().Result;
            return (Hashtable)((Hashtable)NGUIJson.jsonDecode(reply))["data"];
        }
    }

    /// <summary>What the server keeps for the user, as a login answers it.</summary>
    public Hashtable ServerData(string id)
    {
        return Post("/Login/UserInfo/", new Hashtable { { "ID", id } });
    }
}
