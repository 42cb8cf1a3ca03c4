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
        Restart(device);
    }

    /// <summary>Starts the app afresh on a phone whose data folder stays (a second start; data: go back to an earlier phone's folder).</summary>
    protected void Restart(string device = "phone1", string data = null)
    {
        if (data != null) Data = data;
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

    /// <summary>Runs the steps with the server out of reach, so every request fails as with no network.</summary>
    protected static void Offline(Action steps)
    {
        string live = Environment.GetEnvironmentVariable("WWW_SERVER");
        Environment.SetEnvironmentVariable("WWW_SERVER", "http://127.0.0.1:1");
        try { steps(); }
        finally { Environment.SetEnvironmentVariable("WWW_SERVER", live); }
    }

    protected static GameObject Find(string path) { return Host.Find(path); }
    protected static T Part<T>(string path) { return Driver.Find(path).GetComponent<T>(); }
    protected static bool Shown(string path) { GameObject go = Host.Find(path); return go != null && go.activeInHierarchy; }

    /// <summary>The example's start up to Home with its bundles loaded: splash, then consent (tick, Access) when asked.</summary>
    protected static void StartHome()
    {
        Host.LoadScene("Home");
        Do("wait 12.5");
        if (Shown("Tip_access")) Do("set Tip_access/Toggle Toggle.isOn true", "call Home Home.Access");
        Until(() => Part<CheckDoubleLogin>("bundleMain").enabled);
    }

    /// <summary>Registers an account in the open login dialog (UI_login) and goes back to its login view.</summary>
    protected static void Register(string account, string password)
    {
        Do("call UI_login Member.NewMember", "set UI_login/register_input/input_registerAccount InputField.text " + account,
            "set UI_login/register_input/input_registerPassword InputField.text " + password,
            "set UI_login/register_input/input_checkPassword InputField.text " + password,
            "set UI_login/register_input/UI_toggle Toggle.isOn true", "call UI_login Member.Register");
        Until(() => Shown("UI_login/tip_text"));
        Do("call UI_login Member.ToLogin");
    }

    /// <summary>Opens the verify link of the account's last mail, as the user does.</summary>
    protected static void Verify(string account)
    {
        string mail = Server.Mails.FindLast(m => m.StartsWith("To: " + account + "\n") && m.Contains("verify.php"));
        using (System.Net.Http.HttpClient http = new System.Net.Http.HttpClient())
            http.GetStringAsync(mail.Substring(mail.IndexOf("http")).Trim()).Wait();
    }

    /// <summary>Logs in through the login dialog (UI_login path) and waits until it closes.</summary>
    protected static void LogIn(string account, string password, string dialog = "UI_login")
    {
        Do("set " + dialog + "/login_input/input_account InputField.text " + account,
            "set " + dialog + "/login_input/input_password InputField.text " + password, "call " + dialog + " Member.Login");
        Until(() => Find(dialog) == null);
    }

    /// <summary>From the start to Home, bundles loaded, a new verified account (goods from login, coin, an AR authority
    /// for series 0 when its end digits are given) logged in; returns its name.</summary>
    // Then Do("call Home Home.ToVRAR", "call Home_ARVR(Clone) webview.ToAR") (or webview.ToVR) loads AR (or VR).
    protected static string StartLoggedIn(string login = "0*0*0*0*0*0", int coin = 0, string arDigits = null)
    {
        string account = "u" + Guid.NewGuid().ToString("N").Substring(0, 12) + "@mail.example";
        StartHome();
        Register(account, "abc123");
        Verify(account);
        Server.Find(account).Goods = login.Split('*');
        Server.Find(account).Coin = coin;
        if (arDigits != null) Server.Grant(account, false, 0, 3600, arDigits);
        LogIn(account, "abc123");
        return account;
    }

    public void Dispose()
    {
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
        try { Directory.Delete(Data, true); } catch (IOException) { }
    }
}
