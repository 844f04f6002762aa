/*
 * Holds the one SmartFox client of the scene and connects it to UIManager and GameController.
 * Login stores the credentials, then either logs in on the live connection at once or builds a new
 * client, registers every handler and connects; OnConnection then sends the login with the stored
 * credentials. Update's ProcessEvents dispatches queued server events, so every handler runs on
 * the main thread during a frame. Extension responses and lag values go out through the two
 * events, while login, room, exit, logout and connection-loss events drive the UI directly.
 */
using System;
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using GameUtil;

namespace Galnevio
{
/// <summary>
/// The one connection to the game server (zone "GameZone"): login, room join and leave,
/// extension requests; server events are handled on the main thread in Update.
/// </summary>
public class SFSConnect : MonoBehaviour {
    private static SFSConnect sfsConnect;
    /// <summary>
    /// Found lazily with FindObjectOfType and then cached; stays null while no SFSConnect exists.
    /// </summary>
    public static SFSConnect Instance {
        get {
            if (sfsConnect == null) {
                sfsConnect = FindObjectOfType<SFSConnect>();
            }
            return sfsConnect;
        }
    }

    public const string ZONE = "GameZone";
    public event Action<string, ISFSObject> onExtensionResponse;
    public event Action<int> onPingPong;

    private SmartFox sfs;
    private string userName, password;

    /// <summary>
    /// GAME_SERVER_PORT when it parses as an int; unset or non-numeric such as "abc" gives 9933.
    /// </summary>
    private static int Port {
        get {
            int port;
            return int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out port) ? port : 9933;
        }
    }

    void Update() {
        // No client exists before the first Login, and server events are only dispatched here,
        // once per frame.
        if (sfs != null) sfs.ProcessEvents();
    }

    /// <summary>
    /// Connects first when needed (a fresh client after a lost connection), then logs in.
    /// </summary>
    public void Login(string name, string pass) {
        userName = name;
        password = pass;
        UIManager.Instance.login.GetComponent<Login>().PlayLoaderAnim();
        // A live connection is reused: only the login is sent, with no new client.
        if (sfs != null && sfs.IsConnected) {
            sfs.Send(new LoginRequest(userName, password, ZONE));
            return;
        }
        // The old client's handlers are detached so its late events cannot reach this object next
        // to the new client's.
        if (sfs != null) sfs.RemoveAllEventListeners();
        sfs = new SmartFox();
        sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
        sfs.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
        sfs.AddEventListener(SFSEvent.LOGIN, OnLogin);
        sfs.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
        sfs.AddEventListener(SFSEvent.LOGOUT, OnLogout);
        sfs.AddEventListener(SFSEvent.ROOM_JOIN, OnRoomJoin);
        sfs.AddEventListener(SFSEvent.ROOM_JOIN_ERROR, OnRoomJoinError);
        sfs.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnUserExitRoom);
        sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        sfs.AddEventListener(SFSEvent.PING_PONG, OnPingPong);
        sfs.Connect(GameController.ServerHost, Port);
    }

    public void SendExtensionRequest(string cmd, ISFSObject data) {
        // Requests made while disconnected are dropped without notice.
        if (sfs != null && sfs.IsConnected) sfs.Send(new ExtensionRequest(cmd, data));
    }

    public void SendNeverExpireSessionRequest() {
        ISFSObject data = new SFSObject();
        data.PutUtfString("cmd", "never_expire_session");
        SendExtensionRequest("never_expire_session", data);
    }

    public void SendLogoutRequest() {
        if (sfs != null && sfs.IsConnected) sfs.Send(new LogoutRequest());
    }

    public void JoinRoom(string roomName) {
        if (sfs != null && sfs.IsConnected) sfs.Send(new JoinRoomRequest(roomName));
    }

    /// <summary>
    /// Needs Login to have created the client first.
    /// </summary>
    public User GetUserById(int id) {
        return sfs.UserManager.GetUserById(id);
    }

    public void OnApplicationQuit() {
        if (sfs != null && sfs.IsConnected) sfs.Disconnect();
    }

    void OnConnection(BaseEvent evt) {
        // A successful connect sends the login with the credentials kept by Login.
        if ((bool)evt.Params["success"]) {
            sfs.Send(new LoginRequest(userName, password, ZONE));
        } else {
            UIManager.Instance.login.GetComponent<Login>().StopLoaderAnim();
            UIManager.Instance.ShowAlertDialog("Unable to connect server...");
        }
    }

    /// <summary>
    /// Same teardown as a lag over 5 s: the game stops handling responses and the login comes
    /// back with the retry panel. A disconnect of our own (quit) needs none.
    /// </summary>
    void OnConnectionLost(BaseEvent evt) {
        Debug.Log("Connection lost: " + evt.Params["reason"]);
        if ((string)evt.Params["reason"] == "manual") return;
        UIManager ui = UIManager.Instance;
        GameController.Instance.RemoveListener();
        ui.ClearGame();
        ui.StopGame();
        ui.EnableHeader(false);
        ui.ResetLoginAndLobby(true, false);
        ui.frontPanel.SetActive(true);
        ui.retryConPanel.SetActive(true);
        ui.alertDialog.GetComponent<AlertDialog>().ButtonEnable(true);
        ui.ShowAlertDialog("Unable to connect server...");
    }

    void OnLogin(BaseEvent evt) {
        UIManager ui = UIManager.Instance;
        ui.login.GetComponent<Login>().StopLoaderAnim();
        // The list is cleared first so the previous login's games do not stay; a missing "games"
        // array leaves it empty.
        ISFSArray games = ((ISFSObject)evt.Params["data"]).GetSFSArray("games");
        GameController.Instance.assginedGames.Clear();
        for (int i = 0; games != null && i < games.Count; i++) {
            GameController.Instance.assginedGames.Add(games.GetUtfString(i));
        }
        ui.UpdateUserName(((User)evt.Params["user"]).Name.ToUpper());
        ui.UpdateBalance(((ISFSObject)evt.Params["data"]).GetInt("balance"));
        if (ui.rememberMe) ui.SaveUser();
        else PlayerPrefs.DeleteKey(Application.identifier + Application.version);
        // Pings every 5 seconds; each measured lag arrives as PING_PONG and is passed to
        // onPingPong.
        sfs.EnableLagMonitor(true, 5);
        ui.lobby.GetComponent<LobbyCS>().OnLobbyJoined();
    }

    void OnLoginError(BaseEvent evt) {
        UIManager.Instance.login.GetComponent<Login>().StopLoaderAnim();
        UIManager.Instance.ShowAlertDialog((string)evt.Params["errorMessage"]);
    }

    void OnLogout(BaseEvent evt) {
        UIManager.Instance.EnableHeader(false);
        UIManager.Instance.ResetLoginAndLobby(true, false);
    }

    /// <summary>
    /// Room names are the game codes: "TC1" and "DC1", others named as their GameType.
    /// </summary>
    void OnRoomJoin(BaseEvent evt) {
        Room room = (Room)evt.Params["room"];
        GameType gameType;
        // "TC1" and "DC1" are mapped by hand; other names must parse as a GameType name (a numeric
        // string also parses), otherwise the join is only logged.
        if (room.Name == "TC1") gameType = GameType.TC1;
        else if (room.Name == "DC1") gameType = GameType.DOUBLE_CHANCE;
        else if (!Enum.TryParse(room.Name, out gameType)) {
            Debug.Log("No game for room " + room.Name);
            return;
        }
        UIManager.Instance.SwitchGame(gameType, room.Name);
    }

    void OnRoomJoinError(BaseEvent evt) {
        UIManager.Instance.ShowAlertDialog((string)evt.Params["errorMessage"]);
    }

    void OnUserExitRoom(BaseEvent evt) {
        User user = (User)evt.Params["user"];
        // Only the own user's exit returns to the lobby; others leaving the room are ignored.
        if (sfs.MySelf == null || user.Id != sfs.MySelf.Id) return;
        GameController.Instance.RemoveListener();
        UIManager.Instance.StopGame();
        UIManager.Instance.lobby.GetComponent<LobbyCS>().OnLobbyJoined();
    }

    void OnExtensionResponse(BaseEvent evt) {
        // The command name and its payload are passed on to every subscriber.
        if (onExtensionResponse != null) onExtensionResponse((string)evt.Params["cmd"], (ISFSObject)evt.Params["params"]);
    }

    void OnPingPong(BaseEvent evt) {
        if (onPingPong != null) onPingPong((int)evt.Params["lagValue"]);
    }
}
}
