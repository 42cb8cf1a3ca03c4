// Test base: one server stand-in for the run, and for each test a fresh phone (data folder,
// device id), fresh engine state and game statics, driven by the example's own commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    static StubServer server;
    protected static StubServer Server { get { return server; } }
    protected string Data;

    protected GameTest()
    {
        if (server == null)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = new StubServer("http://127.0.0.1:" + port + "/");
            Environment.SetEnvironmentVariable("WWW_SERVER", "http://127.0.0.1:" + port);
        }
        Phone("phone1");
    }

    /// <summary>Switches to another phone: its own data folder and device id; engine and statics start afresh.</summary>
    protected void Phone(string device)
    {
        Data = Path.Combine(Path.GetTempPath(), "game-tests", device + "-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Data);
        Environment.SetEnvironmentVariable("UNITY_DATA", Data);
        Environment.SetEnvironmentVariable("UNITY_DEVICE_ID", device);
        ResetStatics();
        Host.Reset();
        Driver.RegisterScenes();
    }

    static Dictionary<FieldInfo, object> initialStatics;

    /// <summary>Game statics survive scene loads, as in Unity; a new test starts them from their first values.</summary>
    static void ResetStatics()
    {
        if (initialStatics == null)
        {
            initialStatics = new Dictionary<FieldInfo, object>();
            foreach (Type t in typeof(Home).Assembly.GetTypes())
            {
                if ((t.Namespace != null && t.Namespace.StartsWith("UnityEngine")) || t.IsGenericTypeDefinition || t == typeof(Driver)) continue;
                RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) initialStatics[f] = Copy(f.GetValue(null));
            }
        }
        foreach (KeyValuePair<FieldInfo, object> pair in initialStatics) pair.Key.SetValue(null, Copy(pair.Value));
    }

    static object Copy(object value)
    {
        if (value is Array array) return array.Clone();
        if (value is IList list && value.GetType().IsGenericType) return Activator.CreateInstance(value.GetType(), list);
        return value;
    }

    protected static void Do(params string[] commands)
    {
        foreach (string c in commands) Driver.Execute(c);
    }

    /// <summary>Runs frames until the condition holds (the server answers in real time).</summary>
    protected static void Until(Func<bool> condition, double seconds = 20)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(seconds);
        while (!condition())
        {
            Assert.True(DateTime.UtcNow < end, "timed out");
            Host.Frame(Driver.FrameTime);
            Thread.Sleep(1);
        }
    }

    protected static GameObject Find(string path) { return Host.Find(path); }
    protected static T Part<T>(string path) { return Driver.Find(path).GetComponent<T>(); }
    protected static bool Shown(string path) { GameObject go = Host.Find(path); return go != null && go.activeInHierarchy; }

    public void Dispose()
    {
        Assert.Empty(Host.Errors);
        try { Directory.Delete(Data, true); } catch (IOException) { }
    }
}
