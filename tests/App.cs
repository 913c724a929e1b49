using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

[CollectionDefinition("app")]
public class AppCollection : ICollectionFixture<App>
{
}

/// <summary>
/// The one started app of a test run, hosted in-process and connected to the server stand-in on a
/// free loopback port; its data folder (XDG_CONFIG_HOME) is a temporary one.
/// </summary>
public class App : IDisposable
{
    public static readonly string Folder = Path.Combine(Path.GetTempPath(), "smallsaler-tests-" + Guid.NewGuid().ToString("N"));
    public readonly StandInServer Server = new StandInServer(0);
    public readonly Host Host = new Host();
    public bool LoggedIn;

    public App()
    {
        Directory.CreateDirectory(Path.Combine(Folder, "app"));
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Folder, "app"));
        Server.Start();
        NetWorkScript.ServerIP = "127.0.0.1";
        NetWorkScript.Port = Server.Port;
        Assert.True(Until(() => Shows("LoginPanelNS")));
    }

    public bool Until(Func<bool> condition, double seconds = 10)
    {
        var end = DateTime.Now.AddSeconds(seconds);
        while (!condition())
        {
            if (DateTime.Now > end)
            {
                return false;
            }
            Host.Frame();
        }
        return true;
    }

    /// <summary>
    /// Runs the host's commands, a frame after each; none may be refused.
    /// </summary>
    public void Run(params string[] commands)
    {
        foreach (var command in commands)
        {
            Assert.Null(Host.Run(command));
            Host.Frame();
        }
    }

    public bool Shows(string name)
    {
        return Host.Find(name, true) != null;
    }

    /// <summary>
    /// The objects the code has put under a holder.
    /// </summary>
    public GameObject[] Rows(string holder)
    {
        return Host.Find(holder).transform.Cast<Transform>().Select(t => t.gameObject).ToArray();
    }

    public string Text(string name)
    {
        var gameObject = Host.Find(name, true) ?? Host.Find(name);
        return gameObject?.GetComponent<TMP_InputField>()?.text ?? gameObject?.GetComponent<TextMeshProUGUI>()?.text;
    }

    /// <summary>
    /// Runs the commands and waits for the message panel to show a text containing the expected one.
    /// </summary>
    public void Expect(string message, params string[] commands)
    {
        Run("click DisactivateThisPanelNS MessagePanelNS");
        UniversalScript.MessageText.text = string.Empty;
        Run(commands);
        Assert.True(Until(() => Shows("MessagePanelNS") && Text("MessageTextNS").Contains(message)), "message: " + Text("MessageTextNS"));
    }

    public double Money(string name)
    {
        return double.Parse(Text(name).Replace(" DZD", string.Empty).Replace(" ", string.Empty), CultureInfo.InvariantCulture);
    }

    public double Balance => Money("BalanceTextNS");

    /// <summary>
    /// Runs frames until what the network has queued is done.
    /// </summary>
    public void Settle()
    {
        for (var quiet = 0; quiet < 5; quiet++)
        {
            Host.Frame();
            lock (UniversalScript.Qlock)
            {
                quiet = UniversalScript.MessageQueue.Count > 0 ? 0 : quiet;
            }
        }
    }

    public void Login()
    {
        if (!LoggedIn)
        {
            Run("click ActivateThisPanelOnlyNS LoginPanelNS", "type PhoneNumberLogin 0550000000", "type PasswordLogin 1234", "click LoginRequest");
            Assert.True(Until(() => Text("ClientIDNS") == "ID - 1" && UniversalScript.djezzyStaticOffers != null));
            LoggedIn = true;
        }
        Run("click DisactivateThisPanelNS MessagePanelNS", "click ActivateThisPanelOnlyNS DashboardPanelNS", "type ClientNumberInputField ");
        Settle();
    }

    public void Dispose()
    {
        NetWorkScript.KeepConnectionAlive = false;
        UniversalScript.ReconnectEvent.Set();
        NetWorkScript._socket?.Close();
        Server.Stop();
    }
}
