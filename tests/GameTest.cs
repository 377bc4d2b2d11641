using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a new run of the game with a new save, the host's prefabs and scenes, and the server in-process.
public abstract class GameTest
{
    /// <summary>
    /// The folder the in-process server serves tables from; tests write into it.
    /// </summary>
    protected static readonly string mTables = Directory.CreateDirectory(Path.Combine(System.AppContext.BaseDirectory, "ServedTables")).FullName;
    protected static readonly GameServer mServer = StartServer();

    static GameServer StartServer()
    {
        // Port 0 lets the OS choose a free port; the probe is closed so the server can bind it.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        // Every request, whatever its host, then goes to the in-process server.
        System.Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + port);
        return new GameServer(port, mTables);
    }

    protected GameTest()
    {
        // Engine.Reset keeps registered prefabs and scenes, so Host.Register below only re-adds
        // them.
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        // Forces the next Instance to build a new module in the new run.
        GlobalModule.mInstance = null;
        GlobalVar.CurStageNum = 0;
        TableManager.mEnemyDic = null;
        TableManager.mEnemyBulletDic = null;
        TableManager.mMaskDic = null;
        // Drops reports left by the previous test, so counts start at zero.
        Reports(0);
        Host.Register();
    }

    protected static void Frames(int count, string line = "")
    {
        for (int i = 0; i < count; i++) { Host.Frame(line); }
    }

    // The reports the server has received, once count have come; they are taken off the server.
    protected static List<string> Reports(int count)
    {
        // Runs up to 100 frames so coroutines can send requests; fewer than count may come back.
        for (int i = 0; i < 100 && mServer.mReports.Count < count; i++) { Frames(1); }
        // The server thread adds to this list, so it is read and cleared under the same lock.
        lock (mServer.mReports)
        {
            List<string> reports = new List<string>(mServer.mReports);
            mServer.mReports.Clear();
            return reports;
        }
    }

    // "event label [args]" of each event report, sorted.
    protected static List<string> Events(int count)
    {
        List<string> events = new List<string>();
        foreach (string report in Reports(count))
        {
            // Each report must be an event one: the "event.php " prefix is cut before parsing.
            Dictionary<string, string> json = JsonSerializer.Deserialize<Dictionary<string, string>>(report.Substring("event.php ".Length));
            events.Add((json["event"] + " " + json["label"] + " " + json.GetValueOrDefault("args")).Trim());
        }
        // Requests finish in no fixed order, so the list is sorted to compare it.
        events.Sort(string.CompareOrdinal);
        return events;
    }

    protected static T Panel<T>(string field)
    {
        return (T)typeof(GlobalModule).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GlobalModule.Instance);
    }

    protected static bool Passed(string tutorial)
    {
        return Saver.Instance.HasPassedTutorial(tutorial);
    }
}
