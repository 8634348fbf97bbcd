/*
 * Drives the app end to end through its scene. Each test finds UI objects by path under the camera
 * canvas, writes into input fields and toggles, and calls panel methods directly. It then checks
 * which objects are active, what texts and sprites they hold, and what the game and PlayerPrefs
 * record. The constructor gives every test the same start: cleared prefs, a loopback API server
 * fed from the forecasts JSON beside the test binaries, and a newly loaded scene. Some tests point
 * the game's API URL at a port with no listener to reach the connection-error paths, and one
 * starts a second server that serves an empty list.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// the scene is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test: empty PlayerPrefs, the API server on a free loopback port, and a fresh scene loaded by
// the Player, as the app starts.
public class AppTests : IDisposable
{
    /// <summary>
    /// Path prefixes of the register and modify popups; helpers append a field name such as "name"
    /// or "error" to them.
    /// </summary>
    private const string Register = "panelRegister/content/popupRegister/";
    private const string Modify = "panelModify/content/popupModify/";
    private readonly ApiServer server;
    /// <summary>
    /// Set only by the test that needs a server with no forecasts; Dispose stops it only when it
    /// was created.
    /// </summary>
    private ApiServer otherServer;
    private readonly string url;
    /// <summary>
    /// Reassigned when a test reloads the scene, so the helpers always reach the latest
    /// GameControl.
    /// </summary>
    private GameControl game;

    public AppTests()
    {
        // Removing the prefs file before loading keeps credentials saved by an earlier test from
        // logging the app in at start; File.Delete does nothing when the file is absent.
        File.Delete("PlayerPrefs.json");
        url = "http://127.0.0.1:" + FreePort() + "/";
        // The server gets the port parsed back out of url, so the app and the server agree on one
        // address; its data is read from the test output folder.
        server = new ApiServer(new Uri(url).Port, Path.Combine(AppContext.BaseDirectory, "pronostici.json"));
        server.Start();
        // The scene is loaded only after the server runs, so requests made while it starts up can
        // be answered.
        game = Player.LoadScene(url);
    }

    public void Dispose()
    {
        server.Stop();
        if (otherServer != null)
            otherServer.Stop();
    }

    /// <summary>
    /// Binding to port 0 lets the OS pick an unused loopback port; the listener is stopped at once
    /// so the port can go to a server, or, in NoServer, stay without a listener.
    /// </summary>
    private static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    private static GameObject Find(string path)
    {
        // Paths are taken from the scene root, so "menu/account" resolves to
        // /mainCamera/canvas/menu/account.
        return GameObject.Find("/mainCamera/canvas/" + path);
    }

    private static string TextAt(string path)
    {
        return Find(path).GetComponent<Text>().text;
    }

    private static void Type(string path, string text)
    {
        Find(path).GetComponent<InputField>().text = text;
    }

    /// <summary>
    /// Single throws when the game holds no panel of type T or more than one, so each panel type
    /// must appear exactly once.
    /// </summary>
    private T Panel<T>() where T : MainPanel
    {
        return game.panels.OfType<T>().Single();
    }

    /// <summary>
    /// Fills and submits the register form with a fixed name, email and password "pw", with the
    /// privacy box ticked; passing a different second password reaches the mismatch error.
    /// </summary>
    private void RegisterUser(string password2 = "pw")
    {
        game.showPanel("register");
        Type(Register + "name", "Mario");
        Type(Register + "email", "mario@example.com");
        Type(Register + "password1", "pw");
        Type(Register + "password2", password2);
        Find(Register + "chkPrivacy").GetComponent<Toggle>().isOn = true;
        Panel<PanelRegister>().register();
    }

    /// <summary>
    /// Uses the same fixed email as RegisterUser, so only the password decides success.
    /// </summary>
    private void Login(string password)
    {
        game.showPanel("login");
        Type("panelLogin/content/popupLogin/email", "mario@example.com");
        Type("panelLogin/content/popupLogin/password", password);
        Panel<PanelLogin>().login();
    }

    // returns the panel's message
    private Text Recover(string email)
    {
        game.showPanel("recover");
        Type("panelRecover/content/popupRecover/email", email);
        Panel<PanelRecover>().recover();
        // The Text component is returned rather than its string so callers can check its color as
        // well.
        return Find("panelRecover/content/popupRecover/error").GetComponent<Text>();
    }

    private void NoServer()
    {
        // A new free port has no listener, so later requests fail to connect and the panels show
        // their connection error.
        game.apiURL = "http://127.0.0.1:" + FreePort() + "/";
    }

    private static Transform[] Rows(string panel)
    {
        // Only direct children of the panel's content tagged "auto" count as rows, so fixed
        // children such as the notice texts are left out.
        return Find(panel + "/content").transform.Cast<Transform>().Where(row => row.gameObject.tag == "auto").ToArray();
    }

    private static string Sprite(Transform row, string path)
    {
        Sprite sprite = row.Find(path).GetComponent<Image>().sprite;
        // Yields null instead of throwing when the Image has no sprite, so assertions compare
        // sprite names directly.
        return sprite == null ? null : sprite.name;
    }

    [Fact]
    public void Start_NotLogged_ShowsWelcomeAndButtons()
    {
        Assert.False(game.logged);
        Assert.True(Find("panelIndex").activeSelf);
        Assert.True(Find("panelIndex/content/txtWelcome").activeSelf);
        Assert.True(Find("panelIndex/content/btnRegister").activeSelf);
        Assert.True(Find("panelIndex/content/btnLogin").activeSelf);
        Assert.False(Find("panelIndex/content/txtWelcomeUser").activeSelf);
    }

    [Fact]
    public void Start_WithSavedCredentials_LogsIn()
    {
        // Registering saves the credentials; loading a new scene then exercises the automatic
        // login from PlayerPrefs.
        RegisterUser();
        game = Player.LoadScene(url);
        Assert.True(game.logged);
        Assert.Equal("Benvenuto <b>Mario</b>!", TextAt("panelIndex/content/txtWelcomeUser"));
        Assert.True(Find("panelIndex/content/txtMessage").activeSelf);
        Assert.False(Find("panelIndex/content/txtWelcome").activeSelf);
    }

    [Fact]
    public void MenuButton_ShowsItsPanelAndDisablesItself()
    {
        Find("menu/account").GetComponent<MenuButton>().click();
        Assert.Equal("account", game.selectedPanel);
        // Exactly the panel named "account" is active, and every menu button except the one
        // targeting it stays interactable.
        Assert.All(game.panels, panel => Assert.Equal(panel.name == "account", panel.gameObject.activeSelf));
        Assert.All(game.buttons, button => Assert.Equal(button.target != "account", button.GetComponent<Button>().interactable));
    }

    [Fact]
    public void ShowPanel_AgainGoesToIndex_AndPreviousGoesBack()
    {
        // Trace: pronostici, then pronostici again falls back to index, then archivio; going back
        // twice leaves archivio for index and then index for pronostici.
        game.showPanel("pronostici");
        game.showPanel("pronostici");
        Assert.Equal("index", game.selectedPanel);
        game.showPanel("archivio");
        game.showPreviousPanel();
        Assert.Equal("index", game.selectedPanel);
        game.showPreviousPanel();
        Assert.Equal("pronostici", game.selectedPanel);
        Assert.True(Find("panelPronostici").activeSelf);
        Assert.False(Find("panelIndex").activeSelf);
    }

    [Fact]
    public void Login_GoodCredentials_LogsInAndSavesThem()
    {
        RegisterUser();
        // Logging out first means the login under test starts from a logged-out state with the
        // account already on the server.
        game.logout();
        Login("pw");
        Assert.True(game.logged);
        Assert.Equal("Mario", game.username);
        Assert.Equal("index", game.selectedPanel);
        Assert.Equal("Benvenuto <b>Mario</b>!", TextAt("panelIndex/content/txtWelcomeUser"));
        Assert.Equal("mario@example.com", PlayerPrefs.GetString("email"));
        Assert.Equal("pw", PlayerPrefs.GetString("password"));
    }

    [Fact]
    public void Login_WrongPasswordOrNoServer_ShowsTheError()
    {
        RegisterUser();
        game.logout();
        Login("wrong");
        Assert.False(game.logged);
        Assert.Equal("Email o password errati", TextAt("panelLogin/content/popupLogin/error"));
        // Submitting the same filled form again after NoServer reaches the connection-error
        // branch.
        NoServer();
        Panel<PanelLogin>().login();
        Assert.Equal("Errore di connessione.", TextAt("panelLogin/content/popupLogin/error"));
    }

    [Fact]
    public void LoginPanel_OpensRecoverAndRegister()
    {
        game.showPanel("login");
        Panel<PanelLogin>().recover();
        Assert.Equal("recover", game.selectedPanel);
        game.showPanel("login");
        Panel<PanelLogin>().register();
        Assert.Equal("register", game.selectedPanel);
    }

    [Fact]
    public void Register_Ok_LogsInOnIndex()
    {
        RegisterUser();
        Assert.True(game.logged);
        Assert.Equal("Mario", game.username);
        Assert.Equal("index", game.selectedPanel);
        Assert.Equal("Benvenuto <b>Mario</b>!", TextAt("panelIndex/content/txtWelcomeUser"));
    }

    [Fact]
    public void Register_DifferentPasswordsOrNoServer_ShowsTheError()
    {
        // A second password differing from the first gives the mismatch message, and the user
        // stays logged out.
        RegisterUser("other");
        Assert.False(game.logged);
        Assert.Equal("Le password non coincidono", TextAt(Register + "error"));
        NoServer();
        Panel<PanelRegister>().register();
        Assert.Equal("Errore di connessione.", TextAt(Register + "error"));
    }

    [Fact]
    public void Recover_RegisteredEmail_SendsANewPassword()
    {
        RegisterUser();
        Text error = Recover("mario@example.com");
        Assert.Equal("Una nuova password è stata inviata", error.text);
        // A success message is shown in white and a server error in red on the same Text.
        Assert.Equal(Color.white, error.color);
    }

    [Fact]
    public void Recover_UnknownEmail_ShowsTheServerTextInRed()
    {
        Text error = Recover("nobody@example.com");
        Assert.Equal("Email non registrata", error.text);
        Assert.Equal(Color.red, error.color);
    }

    [Fact]
    public void Account_ShowsTheUserAndLogsOut()
    {
        // Before registering, the account panel offers the login prompt; after it, the panel shows
        // the user and the modify button.
        game.showPanel("account");
        Assert.True(Find("panelAccount/content/txtLogin").activeSelf);
        Assert.True(Find("panelAccount/content/btnLogin").activeSelf);
        RegisterUser();
        game.showPanel("account");
        Assert.Equal("Sei autenticato come\n<b>Mario</b>", TextAt("panelAccount/content/txtLogged"));
        Assert.True(Find("panelAccount/content/btnModify").activeSelf);
        Assert.False(Find("panelAccount/content/txtLogin").activeSelf);
        Panel<PanelAccount>().modifyData();
        Assert.Equal("modify", game.selectedPanel);
        game.showPanel("account");
        Panel<PanelAccount>().logout();
        Assert.False(game.logged);
        // After logout, the saved email reads back as empty.
        Assert.Equal("", PlayerPrefs.GetString("email"));
        Assert.True(Find("panelIndex/content/txtWelcome").activeSelf);
    }

    [Fact]
    public void Privacy_OpensFromTheAccount()
    {
        RegisterUser();
        game.showPanel("account");
        Panel<PanelAccount>().showPrivacy();
        Assert.Equal("privacy", game.selectedPanel);
        Assert.True(Find("panelPrivacy").activeSelf);
    }

    [Fact]
    public void Modify_AppliesNameNewsletterAndPassword()
    {
        RegisterUser();
        game.showPanel("modify");
        // The modify form is prefilled from the logged-in user before any field is typed.
        Assert.Equal("Mario", Find(Modify + "name").GetComponent<InputField>().text);
        Assert.Equal("mario@example.com", Find(Modify + "email").GetComponent<InputField>().text);
        Type(Modify + "name", "Luigi");
        Type(Modify + "oldpassword", "pw");
        Type(Modify + "password1", "nuova");
        Type(Modify + "password2", "nuova");
        Find(Modify + "chkPrivacy").GetComponent<Toggle>().isOn = true;
        Find(Modify + "chkNewsletter").GetComponent<Toggle>().isOn = true;
        Panel<PanelModify>().update();
        Assert.Equal("Modifiche applicate", TextAt(Modify + "error"));
        Assert.Equal(Color.white, Find(Modify + "error").GetComponent<Text>().color);
        Assert.Equal("Luigi", game.username);
        // A ticked newsletter box is stored as "y", and the new password replaces the saved one.
        Assert.Equal("y", game.newsletter);
        Assert.Equal("nuova", PlayerPrefs.GetString("password"));
    }

    [Fact]
    public void Modify_WrongPasswordOrNoServer_ShowsTheError()
    {
        RegisterUser();
        game.showPanel("modify");
        // Only the old password is wrong here, which the server answers with its own message in
        // red.
        Type(Modify + "oldpassword", "wrong");
        Panel<PanelModify>().update();
        Assert.Equal("Password errata", TextAt(Modify + "error"));
        Assert.Equal(Color.red, Find(Modify + "error").GetComponent<Text>().color);
        NoServer();
        Panel<PanelModify>().update();
        Assert.Equal("Errore di connessione.", TextAt(Modify + "error"));
    }

    [Fact]
    public void Forecasts_ShowOneRowEachWithItsTextsAndSprites()
    {
        game.showPanel("pronostici");
        Transform[] rows = Rows("panelPronostici");
        // The server's data yields three rows, each carrying a Pronostico, and the first row is
        // checked text by text and sprite by sprite.
        Assert.Equal(3, rows.Length);
        Assert.All(rows, row => Assert.NotNull(row.GetComponent<Pronostico>()));
        Assert.Equal("13/12 15:00", row0Text("header/date"));
        Assert.Equal("Juventus", row0Text("homeTeam/name"));
        Assert.Equal("Inter", row0Text("visitingTeam/name"));
        Assert.Equal("1.85", row0Text("betting/value"));
        Assert.Equal("1", row0Text("forecast"));
        Assert.Equal("La Juventus in casa non perde da mesi.", row0Text("comment/text"));
        Assert.Equal("italia", Sprite(rows[0], "header/flag"));
        Assert.Equal("calcio", Sprite(rows[0], "header/sport"));
        Assert.Equal("calcio", Sprite(rows[0], "homeTeam/logo"));
        Assert.False(Find("panelPronostici/content/txtNoForecast").activeSelf);

        // Local function capturing rows, so each check names only the path inside the first row.
        string row0Text(string path)
        {
            return rows[0].Find(path).GetComponent<Text>().text;
        }
    }

    [Fact]
    public void Forecasts_UnknownFlagAndSport_FallBack()
    {
        game.showPanel("pronostici");
        Transform[] rows = Rows("panelPronostici");
        // The flag in row 1 and the sport in row 2 have no sprite of their own, so the panel uses
        // "altro" and "falchetto".
        Assert.Equal("altro", Sprite(rows[1], "header/flag"));
        Assert.Equal("falchetto", Sprite(rows[2], "header/sport"));
        Assert.Equal("falchetto", Sprite(rows[2], "visitingTeam/logo"));
    }

    [Fact]
    public void Forecasts_LoadedAgain_ReplaceTheRows()
    {
        game.showPanel("pronostici");
        // Loading again while the panel is shown must replace the rows rather than add to them, so
        // the count stays at three.
        Panel<PanelPronostici>().loadPronostici();
        Assert.Equal(3, Rows("panelPronostici").Length);
    }

    [Fact]
    public void Archive_ShowsTheOutcomes()
    {
        game.showPanel("archivio");
        Transform[] rows = Rows("panelArchivio");
        Assert.Equal(3, rows.Length);
        // Archive rows carry Pronostico2 and an outcome sprite per result.
        Assert.All(rows, row => Assert.NotNull(row.GetComponent<Pronostico2>()));
        Assert.Equal("Sinner", rows[0].Find("homeTeam/name").GetComponent<Text>().text);
        Assert.Equal("vinto", Sprite(rows[0], "header/outcome"));
        Assert.Equal("perso", Sprite(rows[1], "header/outcome"));
        Assert.False(Find("panelArchivio/content/txtNoArchive").activeSelf);
    }

    [Fact]
    public void NoForecasts_ShowTheNoticesAndRemoveTheOldRows()
    {
        // A temporary file holding an empty JSON array feeds a second server on its own port.
        string empty = Path.GetTempFileName();
        File.WriteAllText(empty, "[]");
        int port = FreePort();
        string emptyURL = "http://127.0.0.1:" + port + "/";
        otherServer = new ApiServer(port, empty);
        otherServer.Start();
        game.showPanel("pronostici");
        // The URL is switched only after showPanel, so rows are first loaded from the full server
        // and then must be removed by the empty load.
        game.apiURL = emptyURL;
        Panel<PanelPronostici>().loadPronostici();
        Assert.True(Find("panelPronostici/content/txtNoForecast").activeSelf);
        Assert.Empty(Rows("panelPronostici"));
        // The full server is restored before opening the archive, so it also has rows for the
        // empty load to remove.
        game.apiURL = url;
        game.showPanel("archivio");
        game.apiURL = emptyURL;
        Panel<PanelArchivio>().loadPronostici();
        Assert.True(Find("panelArchivio/content/txtNoArchive").activeSelf);
        Assert.Empty(Rows("panelArchivio"));
    }

    [Fact]
    public void Contacts_OpenTheirUrls()
    {
        // Opening a URL writes a line to the console; output is captured and the real writer
        // restored in finally, so later tests keep it even if a call throws.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            PanelMinono minono = Panel<PanelMinono>();
            minono.twitter();
            minono.facebook();
            minono.website();
            minono.email();
        }
        finally
        {
            Console.SetOut(console);
        }
        // One "OpenURL" line per call, in call order; empty entries from the trailing newline are
        // dropped.
        Assert.Equal(new[] { "OpenURL https://twitter.com/exampletips", "OpenURL http://www.facebook.com/exampletips", "OpenURL http://www.tips.example", "OpenURL mailto:info@tips.example" },
            output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
    }
}
