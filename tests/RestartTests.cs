/*
 * Starts the example host as a separate dotnet process with a fresh data folder under the
 * fixture's temporary folder, and checks start-up from its printed output and saved files.
 * Commands go in through standard input, and the output is read once input closes. Each test
 * starts the app again in the same folder to see what the first run kept.
 */
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

/// <summary>
/// What happens at start, run as the README starts the app: a process of its own with its own data folder.
/// </summary>
[Collection("app")]
public class RestartTests
{
    private readonly App app;

    public RestartTests(App app)
    {
        this.app = app;
    }

    private static string NewFolder()
    {
        var folder = Path.Combine(App.Folder, Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>
    /// Closing standard input ends the command list. The output is read to the end before waiting
    /// for exit, and standard error is drained asynchronously, so a full pipe cannot stall the
    /// child.
    /// </summary>
    private static string Start(string folder, int port, params string[] commands)
    {
        var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(System.AppContext.BaseDirectory, "example.dll") + "\" 127.0.0.1 " + port)
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true
        };
        start.Environment["XDG_CONFIG_HOME"] = folder;
        using (var process = Process.Start(start))
        {
            process.BeginErrorReadLine();
            foreach (var command in commands)
            {
                process.StandardInput.WriteLine(command);
            }
            process.StandardInput.Close();
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }
    }

    /// <summary>
    /// Logs in with the reseller account and prints the shown state after a number has been typed.
    /// </summary>
    private string LogIn(string folder)
    {
        return Start(folder, app.Server.Port, "wait 2", "type PhoneNumberLogin 0550000000", "type PasswordLogin 1234", "click LoginRequest", "wait 4",
            "click ActivateThisPanelOnlyNS DashboardPanelNS", "type ClientNumberInputField 0551234567", "show");
    }

    [Fact]
    public void StartWithoutSessionShowsDisconnectedThenTheLoginPanel()
    {
        var folder = NewFolder();
        // Opening and at once closing a listener on port 0 yields a port that nothing listens on.
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        var closedPort = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();

        var offline = Start(folder, closedPort, "wait 1", "show");
        Assert.Contains("DisconnectedPanel", offline);
        Assert.DoesNotContain("LoginPanelNS", offline);
        // An offline start is expected to leave an empty session file.
        Assert.Equal(0, new FileInfo(folder + "\\LoginDataSmallSaler.txt").Length);

        // Started again in the same folder with the server up, the app is expected to reach the
        // login panel. Logging out from the menu should end on that panel as well.
        var online = Start(folder, app.Server.Port, "wait 3", "show", "click ActivateThisPanelOnlyNS MenuPanelNS", "click LogOutRequest", "show");
        Assert.Contains("LoginPanelNS", online);
        Assert.DoesNotContain("DisconnectedPanel", online);
        Assert.DoesNotContain("MenuPanelNS", online);
    }

    [Fact]
    public void RestartResumesTheSessionAndReplaysTheCachedCatalogue()
    {
        var folder = NewFolder();
        LogIn(folder);

        // This run does not log in, so the ID and the Djezzy offers must come from the saved
        // session and the cached catalogue.
        var resumed = Start(folder, app.Server.Port, "wait 4", "type ClientNumberInputField 0771234567", "show");

        Assert.Contains("ClientIDNS: ID - 1", resumed);
        Assert.Contains("ButtonName: Djezzy 500", resumed);
    }

    [Fact]
    public void CorruptCatalogueCacheFallsBackToVersionZero()
    {
        var folder = NewFolder();
        // A truncated catalogue file must count as version 0, so logging in fetches the catalogue
        // and rewrites the file as version 1.
        File.WriteAllText(folder + "\\OfferVersionSmall.xml", "<AllOfferHolder><Version>");

        var output = LogIn(folder);

        Assert.Contains("ButtonName: Normal Ooredoo", output);
        Assert.Contains("<Version>1</Version>", File.ReadAllText(folder + "\\OfferVersionSmall.xml"));
    }
}
