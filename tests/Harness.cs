// Test helpers: the game server stand-in as a process, and the client run as the host runs it.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game server stand-in; each test starts on a fresh one (its own users, tickets and round clock).</summary>
public sealed class ServerFixture : IDisposable
{
    public const int RoundSeconds = 14;
    static Process server;

    public ServerFixture()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.GetTempFileName());
    }

    public static void Restart()
    {
        Stop();
        string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        var psi = new ProcessStartInfo("mono", Path.Combine(root, "stubs/GameServer/bin/Debug/net48/GameServer.exe"))
        { UseShellExecute = false, RedirectStandardOutput = true };
        psi.EnvironmentVariables["GAME_ROUND_SECONDS"] = RoundSeconds.ToString();
        psi.EnvironmentVariables["GAME_SEED"] = "7";
        server = Process.Start(psi);
        server.OutputDataReceived += (s, e) => { };
        server.BeginOutputReadLine();
        for (int i = 0; i < 100; i++)
        {
            try { new TcpClient("127.0.0.1", 9933).Close(); new TcpClient("127.0.0.1", 9097).Close(); return; }
            catch (SocketException) { Thread.Sleep(100); }
        }
        throw new Exception("game server stand-in did not start");
    }

    static void Stop()
    {
        if (server == null) return;
        server.Kill();
        server.WaitForExit();
        server = null;
    }

    public void Dispose() { Stop(); }
}

[CollectionDefinition("server")]
public class ServerCollection : ICollectionFixture<ServerFixture> { }

/// <summary>Runs the client as Host.exe does: scenes registered, "loader" loaded, frames in real time.</summary>
public static class Client
{
    public static void Start()
    {
        // the old client quits first, as the player does, then a fresh server
        foreach (var c in PlayerLoop.Roots.SelectMany(r => r.GetComponents<Galnevio.SFSConnect>())) c.OnApplicationQuit();
        PlayerLoop.Reset();
        ServerFixture.Restart();
        Host.RegisterScenes();
        SceneManager.LoadScene("loader");
    }

    /// <summary>Runs frames until the condition holds; false when the time runs out first.</summary>
    public static bool Until(Func<bool> condition, double seconds = 10)
    {
        var end = DateTime.Now.AddSeconds(seconds);
        while (DateTime.Now < end)
        {
            PlayerLoop.Frame();
            if (condition()) return true;
            Thread.Sleep(20);
        }
        return false;
    }

    public static void Run(double seconds) { Until(() => false, seconds); }

    public static GameObject Find(string path) { return GameObject.Find(path); }

    public static T Get<T>(string path) where T : Component { return GameObject.Find(path).GetComponent<T>(); }

    /// <summary>Starts the client and waits for the login screen.</summary>
    public static LoginController OpenLogin()
    {
        Start();
        // the wheel scene first: a Find before it loads would make placeholder roots that it then replaces
        Assert.True(Until(() => PlayerLoop.Roots.Any(r => r.name == "Main Camera") && GameObject.Find("Canvas/login") != null && UIManager.Instance != null && UIManager.Instance.login.activeInHierarchy), "login screen");
        Run(0.2);
        return Get<LoginController>("Main Camera");
    }

    /// <summary>Starts the client and logs in through the login controller, as the login button does;
    /// the remember-me toggle is set first.</summary>
    public static void Login(string name = "player1", string password = "pass1", bool remember = false)
    {
        LoginController login = OpenLogin();
        if (UIManager.Instance.rememberMe != remember) UIManager.Instance.RemeberToggle();
        login.nameInput.text = name;
        login.passInput.text = password;
        login.OnLoginButtonClick();
        Assert.True(Until(() => !UIManager.Instance.login.activeSelf), "lobby");
    }

    /// <summary>Joins a room from the lobby and waits for the game's init.</summary>
    public static void OpenGame(string room)
    {
        UIManager.Instance.lobby.GetComponent<LobbyCS>().gamePlayBtnPressed(room);
        Assert.True(Until(() => !string.IsNullOrEmpty(Galnevio.GameController.Instance.spinID), 15), "game " + room);
    }
}
