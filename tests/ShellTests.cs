/*
 * Covers the application shell from start to lobby: the version check at launch, login with and
 * without remembered credentials, password change, sign-up, exit, minimise and mute. Each case
 * starts the client or opens the login through the Client helper and then checks which top-level
 * objects and panels are active. Environment variables are changed only inside try blocks whose
 * finally clears them.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("server")]
public class ShellTests
{
    /// <summary>
    /// Returns the loaded top-level object with this name, or null when there is none, so the tests
    /// can check which scene is up.
    /// </summary>
    static GameObject Root(string name) { return PlayerLoop.Roots.FirstOrDefault(r => r.name == name); }

    static string Alert() { return UIManager.Instance.alertDialog.GetComponent<AlertDialog>().messageTxt.text; }

    [Fact]
    public void SameVersionGoesOnToWheel()
    {
        Client.Start();
        // A matching version moves on to the scene whose root is Canvas, and the Loader root is
        // gone by then.
        Assert.True(Client.Until(() => Root("Canvas") != null), "wheel scene");
        Assert.Null(Root("Loader"));
    }

    [Fact]
    public void OtherVersionOpensUpdatePanelAndStops()
    {
        // An APP_VERSION that differs makes the loader show its update panel. The finally block
        // clears the variable for later cases.
        Environment.SetEnvironmentVariable("APP_VERSION", "0.9");
        try
        {
            Client.Start();
            Assert.True(Client.Until(() => Root("Loader") != null && Root("Loader").GetComponent<Loader>().updatePanel.gameObject.activeSelf), "update panel");
            // An extra second of running shows that the loader stays on the update panel and never
            // loads the Canvas scene.
            Client.Run(1);
            Assert.Null(Root("Canvas"));
        }
        finally { Environment.SetEnvironmentVariable("APP_VERSION", null); }
    }

    [Fact]
    public void UnreachableVersionServerShowsAlertAndStops()
    {
        Assert.NotNull(Galnevio.GameController.baseURL); // the REST urls keep the usual host
        Environment.SetEnvironmentVariable("GAME_SERVER_HOST", "127.0.0.2");
        try
        {
            Client.Start();
            Assert.True(Client.Until(() => Root("Loader") != null && Root("Loader").GetComponent<Loader>().alertDialog.gameObject.activeSelf), "alert");
            Assert.Equal("Error Connecting to server", Root("Loader").GetComponent<Loader>().alertDialog.messageTxt.text);
            Client.Run(1);
            Assert.Null(Root("Canvas"));
        }
        finally { Environment.SetEnvironmentVariable("GAME_SERVER_HOST", null); }
    }

    [Fact]
    public void ShellStartsWithHeaderAndDialogsHidden()
    {
        Client.OpenLogin();
        UIManager ui = UIManager.Instance;
        // A fresh login screen shows none of the header, dialogs, loader, sign-up panel or the
        // game manager's alert box.
        Assert.False(ui.header.gameObject.activeSelf || ui.passwordDialog.activeSelf || ui.gameLoader.activeSelf
            || ui.updateDialog.activeSelf || ui.signupPanel.activeSelf || Client.Get<GameManager>("Canvas").AlertBox.activeSelf);
        Assert.True(ui.Print && ui.claimPrint && ui.cancelPrint);
        // The stored key is compared as written, with the value 1.
        Assert.Equal(1, PlayerPrefs.GetInt("NPLPGDP"));
    }

    [Fact] // the login by the Enter key
    public void EnterKeyLogsIn()
    {
        LoginController login = Client.OpenLogin();
        login.nameInput.text = "player1";
        login.passInput.text = "pass1";
        // Pressing Return on the filled fields logs in just like the button does, which the lobby
        // replacing the login confirms.
        Input.Press(KeyCode.Return);
        Assert.True(Client.Until(() => UIManager.Instance.lobby.activeSelf && !UIManager.Instance.login.activeSelf), "lobby");
    }

    [Fact]
    public void WrongPasswordStaysOnLoginWithError()
    {
        LoginController login = Client.OpenLogin();
        login.nameInput.text = "player1";
        login.passInput.text = "nope";
        login.OnLoginButtonClick();
        Assert.True(Client.Until(() => Alert() == "Wrong password"), "alert");
        Assert.True(UIManager.Instance.login.activeSelf);
        Assert.False(UIManager.Instance.header.gameObject.activeSelf);
    }

    [Fact]
    public void RememberedLoginIsThereAtNextStart()
    {
        Client.Login(remember: true);
        Assert.DoesNotContain("pass1", PlayerPrefs.GetString(Application.identifier + Application.version));
        LoginController login = Client.OpenLogin();
        Assert.Equal(new[] { "player1", "pass1" }, new[] { login.nameInput.text, login.passInput.text });
        Assert.True(UIManager.Instance.rememberMeT.isOn && UIManager.Instance.rememberMe);
        // A normal login follows so the case ends logged in.
        Client.Login();
    }

    [Fact]
    public void UntickedRememberMeLeavesNothing()
    {
        string key = Application.identifier + Application.version;
        // The entry is seeded in the comma-separated form the login reads, so the remember toggle
        // starts on.
        PlayerPrefs.SetString(key, "player1,pass1,1");
        LoginController login = Client.OpenLogin();
        // Toggling once turns remembering off. Logging in then deletes the stored key, and the
        // next login screen opens with empty fields.
        UIManager.Instance.RemeberToggle();
        Assert.False(UIManager.Instance.rememberMe);
        login.OnLoginButtonClick();
        Assert.True(Client.Until(() => !UIManager.Instance.login.activeSelf), "lobby");
        Assert.False(PlayerPrefs.HasKey(key));
        login = Client.OpenLogin();
        Assert.Equal("", login.nameInput.text + login.passInput.text);
    }

    [Fact]
    public void SignUpOpensPanel()
    {
        Client.OpenLogin();
        UIManager.Instance.login.GetComponent<Login>().OnSignUp();
        Assert.True(UIManager.Instance.signupPanel.activeSelf);
    }

    [Fact] // a wrong old password, then the right one (new = old: the user stays as it was)
    public void ChangePasswordShowsInvalidThenSuccess()
    {
        // New and old passwords are the same, so a successful change leaves this user's login as
        // it was.
        Client.Login("player2", "pass2");
        UIManager.Instance.header.OnPasswordChange();
        PasswordDialog dialog = UIManager.Instance.passwordDialog.GetComponent<PasswordDialog>();
        dialog.oldPasswordInput.text = "wrong";
        dialog.newPasswordInput.text = "pass2";
        dialog.OnSubmit();
        // Both the dialog being shown and its text are checked, so a stale message from an earlier
        // step cannot pass.
        Assert.True(Client.Until(() => UIManager.Instance.alertDialog.activeSelf && Alert() == Constants.PASSWORD_CHANGED_INVALID), "invalid");
        dialog.oldPasswordInput.text = "pass2";
        dialog.OnSubmit();
        Assert.True(Client.Until(() => Alert() == Constants.PASSWORD_CHANGED_MSG), "success");
        Assert.False(UIManager.Instance.passwordDialog.activeSelf);
    }

    [Fact] // the login by the login button
    public void LoginOpensLobbyWithAssignedGames()
    {
        Client.Login();
        UIManager ui = UIManager.Instance;
        Assert.True(ui.lobby.activeSelf && ui.lobbyTab.activeSelf && ui.bulletinBoard.activeSelf && ui.header.gameObject.activeSelf);
        Assert.False(ui.tripleChanceTab.activeSelf);
        Assert.Equal("PLAYER1", ui.header.usernameTxt.text);
        Assert.Matches("^[0-9]+$", ui.header.balChipTxt.text);
        // Assigned games are sorted before comparing, so the order the server sends them in does
        // not matter.
        Assert.Equal(new[] { "DC1", "TC1" }, Galnevio.GameController.Instance.assginedGames.OrderBy(g => g));
    }

    [Fact] // exit from the lobby logs out; from the login it quits
    public void ExitLogsOutThenQuits()
    {
        Client.Login();
        GameManager gm = Client.Get<GameManager>("Canvas");
        // The first Exit from the lobby only logs out to the login screen. The second, from the
        // login, asks the player loop to quit.
        gm.Exit();
        Assert.True(Client.Until(() => UIManager.Instance.login.activeSelf && !UIManager.Instance.header.gameObject.activeSelf), "login");
        gm.Exit();
        Assert.True(PlayerLoop.QuitRequested);
    }

    [Fact] // the user32 stand-in is found and prints the minimise
    public void MinimiseCallsWindowStandIn()
    {
        Client.OpenLogin();
        Assert.Null(Record.Exception(() => UIManager.Instance.OnMinimizeButtonClick()));
    }

    [Fact]
    public void MuteSilencesSourcesAndSwapsSprite()
    {
        Client.Login();
        Header header = UIManager.Instance.header;
        header.muteButton.onClick.Invoke();
        AudioSource[] sources = UnityEngine.Object.FindObjectsOfType<AudioSource>();
        // The non-empty check keeps Assert.All from passing on an empty array.
        Assert.NotEmpty(sources);
        Assert.All(sources, a => Assert.False(a.enabled));
        Assert.Same(header.muteOn, header.muteButton.GetComponent<Image>().sprite);
    }
}
