/*
 * Connects the server link, the login and lobby screens and whichever game is currently loaded,
 * and keeps them in step. Switching games runs SwitchGame, then WaitForSceneLoad, which picks an
 * asset bundle and scene, sets gameType and asks AssetLoader to download. OnDownloadSuccess then
 * places the game object under the main Canvas, binds gc in AssignInterface, initialises the game,
 * switches the tabs and asks GameController to spawn. After that, server replies arrive through
 * the Update...Response methods, which mostly hand off to gc, while the type-switching getters
 * reach into the concrete game component chosen by gameType. The fields game, gameType and gc must
 * describe the same loaded game. Login details and the print and claim flags persist in
 * PlayerPrefs, with the password protected by DPAPI for the current Windows user.
 */
using Galnevio;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using UnityEngine;
using PrinterComponents;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using OnBarcode.Barcode.WinForms;
using LitJson;
using System.Text;
using Random = UnityEngine.Random;
using GameUtil;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Decides which concrete component each switch in this class reads. WaitForSceneLoad sets it
    /// before the download starts, so OnDownloadSuccess, AssignInterface and SwitchTab already see
    /// the new type.
    /// </summary>
    public GameUtil.GameType gameType { get; set; }
    public bool calculateReportFromGameHistory;
    /// <summary>
    /// Holds the id passed to SwitchGame until OnDownloadSuccess, where InitGame hands it to
    /// gc.Init as the room name.
    /// </summary>
    private string currentGameID;
    /// <summary>
    /// Common view of the loaded game, bound by AssignInterface from game and gameType. The plain
    /// forwarding members dereference it without a null check, so they need a game to have finished
    /// loading; gameTime, StopGame, ClearGame and the UpdateBet... responses test it first.
    /// </summary>
    private GameUtil.GameCentre gc;

    /// <summary>
    /// Backing field for Instance, filled on first access. SwitchTab also calls through it directly
    /// rather than through this.
    /// </summary>
    private static UIManager uiManager;

    // Header
    public GameObject frontPanel;
    /// <summary>
    /// Header strip whose user name, balance, logo and close-game button this class drives; Init
    /// hides it and EnableHeader shows or hides it later.
    /// </summary>
    public Header header;

    public GameObject login;
    public GameObject lobby;
    public GameObject gameLoader;
    public GameObject passwordDialog;
    public GameObject lobbyTab;
    public UnityEngine.UI.Text lobbyText;
    public GameObject tripleChanceTab;
    public Text GameNameTxt;
    public Sprite tabEnableSprite;
    public Sprite tabDisableSprite;
    public Sprite pwdDisable;
    public Sprite pwdEnable;
    public GameObject keyBtn;
    public GameObject retryConPanel;
    public GameObject networkErrorPanel;
    public GameObject signupPanel;

    /// <summary>
    /// Forwards to gc with no local copy, so reads and writes act on the loaded game's own chip
    /// value.
    /// </summary>
    public int curChip
    {
        get
        {
            return gc.curChip;
        }
        set
        {
            gc.curChip = value;
        }
    }

    /// <summary>
    /// The getter returns gc's dictionary reference itself, so callers that add or remove entries
    /// change the game's state directly; the setter replaces the whole dictionary.
    /// </summary>
    public Dictionary<string, int> seatBetDict
    {
        get
        {
            return gc.seatBetDict;
        }
        set
        {
            gc.seatBetDict = value;
        }
    }

    /// <summary>
    /// Same pass-through as seatBetDict, for group bets: the shared reference comes back, and
    /// assignment swaps the game's dictionary.
    /// </summary>
    public Dictionary<string, int> groupBetDict
    {
        get
        {
            return gc.groupBetDict;
        }
        set
        {
            gc.groupBetDict = value;
        }
    }

    /// <summary>
    /// Cloned three times in Init into section1WinPS to section3WinPS, which PlayWinPS moves to a
    /// target and plays.
    /// </summary>
    public GameObject winParticlePrefab;
    [HideInInspector]
    public GameObject section1WinPS;
    [HideInInspector]
    public GameObject section2WinPS;
    [HideInInspector]
    public GameObject section3WinPS;
    public Texture2D cursor;
    [HideInInspector]
    public GameObject game;
    public GameObject bulletinBoard;
    public bool rememberMe;
    public bool cancelPrint;
    public bool claimPrint;

    /// <summary>
    /// Only TC1 and DOUBLE_CHANCE games carry this box. Any other type, or no loaded game, yields
    /// null, so callers need to check the result before using it.
    /// </summary>
    public GameObject insuffBalanceBox
    {
        get
        {
            GameObject b = null;

            if (game != null)
            {
                switch (gameType)
                {
                    case GameUtil.GameType.TC1:
                        b = game.GetComponent<Game>().insuffBalanceBox;
                        break;
                    case GameUtil.GameType.DOUBLE_CHANCE:
                        b = game.GetComponent<GameDC>().insuffBalanceBox;
                        break;
                }
            }
            return b;
        }
    }

    /// <summary>
    /// Same lookup as insuffBalanceBox for the R box: a value only for TC1 and DOUBLE_CHANCE,
    /// otherwise null.
    /// </summary>
    public GameObject insuffBalanceBoxR
    {
        get
        {
            GameObject b = null;

            if (game != null)
            {
                switch (gameType)
                {
                    case GameUtil.GameType.TC1:
                        b = game.GetComponent<Game>().insuffBalanceBoxR;
                        break;
                    case GameUtil.GameType.DOUBLE_CHANCE:
                        b = game.GetComponent<GameDC>().insuffBalanceBoxR;
                        break;
                }
            }

            return b;
        }
    }

    /// <summary>
    /// Only the joker-style types (JJ1, JJ2, SOLRIVAN, 16C and 52C) have a total-balance group;
    /// other types fall through with no effect. game is not tested for null here, so a game must be
    /// loaded.
    /// </summary>
    internal void UpdateTotalBalanceGroupJJ()
    {
        switch (gameType)
        {
            case GameUtil.GameType.GameJJ1:
            case GameUtil.GameType.GameJJ2:
                game.GetComponent<GameJoker>().UpdateTotalBalanceGroup();
                break;
            case GameUtil.GameType.GameSOLRIVAN:
                // SOLRIVAN uses the GameJoker type from its own namespace, not the shared
                // GameJoker that JJ1 and JJ2 resolve to.
                game.GetComponent<SOLRIVAN.GameJoker>().UpdateTotalBalanceGroup();
                break;
            case GameUtil.GameType.Game16C:
                game.GetComponent<GameJoker16C>().UpdateTotalBalanceGroup();
                break;
            case GameUtil.GameType.Game52C:
                game.GetComponent<Game52C>().UpdateTotalBalanceGroup();
                break;
        }
    }

    /// <summary>
    /// Slot-info panel of the seat-based games. It is null for every type other than TC1 and
    /// DOUBLE_CHANCE, and when no game is loaded.
    /// </summary>
    public GameObject betSlotInfoUI
    {
        get
        {
            GameObject b = null;

            if (game != null)
            {
                switch (gameType)
                {
                    case GameUtil.GameType.TC1:
                        b = game.GetComponent<Game>().betSlotInfoUI;
                        break;
                    case GameUtil.GameType.DOUBLE_CHANCE:
                        b = game.GetComponent<GameDC>().betSlotInfoUI;
                        break;
                }
            }
            return b;
        }
    }

    /// <summary>
    /// The R counterpart of betSlotInfoUI, with the same two-type coverage and null otherwise.
    /// </summary>
    public GameObject betSlotInfoRUI
    {
        get
        {
            GameObject b = null;

            if (game != null)
            {
                switch (gameType)
                {
                    case GameUtil.GameType.TC1:
                        b = game.GetComponent<Game>().betSlotInfoRUI;
                        break;
                    case GameUtil.GameType.DOUBLE_CHANCE:
                        b = game.GetComponent<GameDC>().betSlotInfoRUI;
                        break;
                }
            }
            return b;
        }
    }

    /// <summary>
    /// Sprite taken from the TC1 or DOUBLE_CHANCE component; it is null for other types, so
    /// anything that assigns it to an Image then shows no sprite.
    /// </summary>
    public Sprite redImg
    {
        get
        {
            Sprite b = null;

            if (game != null)
            {
                switch (gameType)
                {
                    case GameUtil.GameType.TC1:
                        b = game.GetComponent<Game>().redImg;
                        break;
                    case GameUtil.GameType.DOUBLE_CHANCE:
                        b = game.GetComponent<GameDC>().redImg;
                        break;
                }
            }
            return b;
        }
    }

    /// <summary>
    /// Same two-type lookup as redImg, for the green sprite.
    /// </summary>
    public Sprite greenImg
    {
        get
        {
            Sprite b = null;

            if (game != null)
            {
                switch (gameType)
                {
                    case GameUtil.GameType.TC1:
                        b = game.GetComponent<Game>().greenImg;
                        break;
                    case GameUtil.GameType.DOUBLE_CHANCE:
                        b = game.GetComponent<GameDC>().greenImg;
                        break;
                }
            }

            return b;
        }
    }

    /// <summary>
    /// Selected variant of redImg, resolved the same way and null outside TC1 and DOUBLE_CHANCE.
    /// </summary>
    public Sprite redSelectedImg
    {
        get
        {
            Sprite b = null;

            if (game != null)
            {
                switch(gameType)
                {
                    case GameUtil.GameType.TC1:
                        b = game.GetComponent<Game>().redSelectedImg;
                        break;
                    case GameUtil.GameType.DOUBLE_CHANCE:
                        b = game.GetComponent<GameDC>().redSelectedImg;
                        break;
                }
            }
            return b;
        }
    }

    /// <summary>
    /// Selected variant of greenImg, with the same two-type coverage.
    /// </summary>
    public Sprite greenSelectedImg
    {
        get
        {
            Sprite b = null;

            if (game != null)
            {
                switch(gameType)
                {
                    case GameUtil.GameType.TC1:
                        b = game.GetComponent<Game>().greenSelectedImg;
                        break;
                    case GameUtil.GameType.DOUBLE_CHANCE:
                        b = game.GetComponent<GameDC>().greenSelectedImg;
                        break;
                }
            }
            return b;
        }
    }

    /// <summary>
    /// Total-play panel for TC1 and DOUBLE_CHANCE only; null for other types or with no game.
    /// </summary>
    public GameObject totalPlayInfoUI
    {
        get
        {
            GameObject b = null;

            if (game != null)
            {
                switch (gameType)
                {
                    case GameUtil.GameType.TC1:
                        b = game.GetComponent<Game>().totalPlayInfoUI;
                        break;
                    case GameUtil.GameType.DOUBLE_CHANCE:
                        b = game.GetComponent<GameDC>().totalPlayInfoUI;
                        break;
                }
            }
            return b;
        }
    }

    /// <summary>
    /// The R counterpart of totalPlayInfoUI, with identical coverage.
    /// </summary>
    public GameObject totalPlayInfoRUI
    {
        get
        {
            GameObject b = null;

            if (game != null)
            {
                switch (gameType)
                {
                    case GameUtil.GameType.TC1:
                        b = game.GetComponent<Game>().totalPlayInfoRUI;
                        break;
                    case GameUtil.GameType.DOUBLE_CHANCE:
                        b = game.GetComponent<GameDC>().totalPlayInfoRUI;
                        break;

                }
            }
            return b;
        }
    }

    /// <summary>
    /// Covers the wheel-based types, with JJ1 and JJ2 sharing the GameJoker lookup. ABC1, TFC1, HR1
    /// and DC_AB1 are not listed and get null.
    /// </summary>
    public GameObject wheel
    {
        get
        {
            GameObject b = null;

            if (game != null)
            {
                switch (gameType)
                {
                    case GameUtil.GameType.TC1:
                        b = game.GetComponent<Game>().wheel;
                        break;
                    case GameUtil.GameType.GameS2W1:
                        b = game.GetComponent<STW1.GameSpin>().wheel;
                        break;
                    case GameUtil.GameType.GameS2W2:
                        b = game.GetComponent<STW2.GameSpin>().wheel;
                        break;
                    case GameUtil.GameType.DOUBLE_CHANCE:
                        b = game.GetComponent<GameDC>().wheel;
                        break;
                    case GameUtil.GameType.GameJJ1:
                    case GameUtil.GameType.GameJJ2:
                        b = game.GetComponent<GameJoker>().wheel;
                        break;
                    case GameUtil.GameType.GameSOLRIVAN:
                        b = game.GetComponent<SOLRIVAN.GameJoker>().wheel;
                        break;
                    case GameUtil.GameType.Game16C:
                        b = game.GetComponent<GameJoker16C>().wheel;
                        break;
                    case GameUtil.GameType.Game52C:
                        b = game.GetComponent<Game52C>().wheel;
                        break;
                    case GameUtil.GameType.RT1:
                        b = game.GetComponent<GameR>().wheel;
                        break;
                }
            }
            return b;
        }
    }

    /// <summary>
    /// The four types ABC1, TFC1, HR1 and DC_AB1 expose infoPanel as a component, so .gameObject is
    /// taken to return a GameObject like the rest. RefreshHistory reads activeSelf on this result.
    /// </summary>
    public GameObject infoPanel
    {
        get
        {
            GameObject b = null;

            if (game != null)
            {
                switch (gameType)
                {
                    case GameUtil.GameType.TC1:
                        b = game.GetComponent<Game>().infoPanel;
                        break;
                    case GameUtil.GameType.DOUBLE_CHANCE:
                        b = game.GetComponent<GameDC>().infoPanel;
                        break;
                    case GameUtil.GameType.GameS2W1:
                        b = game.GetComponent<STW1.GameSpin>().infoPanel;
                        break;
                    case GameUtil.GameType.GameS2W2:
                        b = game.GetComponent<STW2.GameSpin>().infoPanel;
                        break;
                    case GameUtil.GameType.GameJJ1:
                    case GameUtil.GameType.GameJJ2:
                        b = game.GetComponent<GameJoker>().infoPanel;
                        break;
                    case GameUtil.GameType.GameSOLRIVAN:
                        b = game.GetComponent<SOLRIVAN.GameJoker>().infoPanel;
                        break;
                    case GameUtil.GameType.Game16C:
                        b = game.GetComponent<GameJoker16C>().infoPanel;
                        break;
                    case GameUtil.GameType.Game52C:
                        b = game.GetComponent<Game52C>().infoPanel;
                        break;
                    case GameUtil.GameType.RT1:
                        b = game.GetComponent<GameR>().infoPanel;
                        break;
                    case GameUtil.GameType.ABC1:
                        b = game.GetComponent<ABC1.GameAB>().infoPanel.gameObject;
                        break;
                    case GameUtil.GameType.TFC1:
                        b = game.GetComponent<TFC1.GameTFC>().infoPanel.gameObject;
                        break;
                    case GameUtil.GameType.HR1:
                        b = game.GetComponent<HR1.GameTez>().infoPanel.gameObject;
                        break;
                    case GameUtil.GameType.DC_AB1:
                        b = game.GetComponent<AB1.GameAB>().infoPanel.gameObject;
                        break;
                }
            }
            return b;
        }
    }

    /// <summary>
    /// Returns the game's own array, not a copy, so element changes by callers are seen by the
    /// game. It is null for ABC1, TFC1, HR1 and DC_AB1 and when no game is loaded.
    /// </summary>
    public GameObject[] selectedChip
    {
        get
        {
            GameObject[] b = null;

            if (game != null)
            {
                switch (gameType)
                {
                    case GameUtil.GameType.TC1:
                        b = game.GetComponent<Game>().selectedChip;
                        break;
                    case GameUtil.GameType.DOUBLE_CHANCE:
                        b = game.GetComponent<GameDC>().selectedChip;
                        break;
                    case GameUtil.GameType.GameS2W1:
                        b = game.GetComponent<STW1.GameSpin>().selectedChip;
                        break;
                    case GameUtil.GameType.GameS2W2:
                        b = game.GetComponent<STW2.GameSpin>().selectedChip;
                        break;
                    case GameUtil.GameType.GameJJ1:
                    case GameUtil.GameType.GameJJ2:
                        b = game.GetComponent<GameJoker>().selectedChip;
                        break;
                    case GameUtil.GameType.GameSOLRIVAN:
                        b = game.GetComponent<SOLRIVAN.GameJoker>().selectedChip;
                        break;
                    case GameUtil.GameType.Game16C:
                        b = game.GetComponent<GameJoker16C>().selectedChip;
                        break;
                    case GameUtil.GameType.Game52C:
                        b = game.GetComponent<Game52C>().selectedChip;
                        break;
                    case GameUtil.GameType.RT1:
                        b = game.GetComponent<GameR>().selectedChip;
                        break;
                }
            }
            return b;
        }
    }

    /// <summary>
    /// Only TC1, JJ1, JJ2 and SOLRIVAN have a double button; other types, or no game, leave the
    /// call without effect.
    /// </summary>
    public void SwitchDouble(bool enable)
    {
        if (game != null)
        {
            switch (gameType)
            {
                case GameUtil.GameType.TC1:
                    game.GetComponent<Game>().SwitchDoubleBtn(enable);
                    break;
                case GameUtil.GameType.GameJJ1:
                case GameUtil.GameType.GameJJ2:
                    game.GetComponent<GameJoker>().SwitchDoubleBtn(enable);
                    break;
                case GameUtil.GameType.GameSOLRIVAN:
                    game.GetComponent<SOLRIVAN.GameJoker>().SwitchDoubleBtn(enable);
                    break;
            }
        }
    }

    /// <summary>
    /// Read straight from a GameR component, with no type or null check. GameR is the component
    /// AssignInterface binds for RT1.
    /// </summary>
    public GameObject betChipPrefab
    {
        get
        {
            return game.GetComponent<GameR>().betChipPrefab;
        }
    }

    /// <summary>
    /// Reads and writes the flag on the GameR component directly, so it needs a loaded RT1 game
    /// like the other GameR members.
    /// </summary>
    public bool startG
    {
        get
        {
            return game.GetComponent<GameR>().startG;
        }
        set
        {
            game.GetComponent<GameR>().startG = value;
        }
    }
    /// <summary>
    /// Works out the requested state from the toggle and sends it. With the box on, autoClaim
    /// becomes false; SendAutoClaimRequest then sends !autoClaim, that is true, so the server
    /// receives the box's current isOn.
    /// </summary>
    public void AutoClaim()
    {
        Debug.Log("autoclim");
        if (autoClaimCheckBox.isOn)
        {
            autoClaim = false;
        }
        else
        {
            autoClaim = true;
        }

        SendAutoClaimRequest();
    }

    /// <summary>
    /// Local record of the auto-claim state, written by AutoClaim, UpdateInitResponse and
    /// UpdateAutoClaimResponse.
    /// </summary>
    public bool autoClaim;

    /// <summary>
    /// Sends the auto claim request.
    /// </summary>
    public void SendAutoClaimRequest()
    {
        // Locks the toggle while the request is out. This class does not unlock it: the server's
        // answer reaches gc through UpdateAutoClaimResponse.
        autoClaimCheckBox.interactable = false;
        Debug.Log("SendAutoClaimRequest: ");
        ISFSObject obj = new SFSObject();
        // The sent flag is the inverse of autoClaim, which AutoClaim has already set to the
        // inverse of the toggle, so the two inversions cancel out.
        obj.PutBool("auto_claim", !autoClaim);
        obj.PutUtfString("cmd", "auto_claim");
        SFSConnect.Instance.SendExtensionRequest("PRINTER_AUTO_CLAIM", obj);
        Debug.Log("end: ");
    }

    /// <summary>
    /// Parses the ticket text as a 64-bit id and sends a claim request; text that does not parse
    /// shows the invalid-claim status message through gc instead of sending.
    /// </summary>
    public void ClaimTicket(string data)
    {
        // long.TryParse with its default style accepts surrounding white space and a sign. For
        // example, " 1234 " is sent as 1234 and "-5" as -5, while "12a" or an empty string goes to
        // the else branch.
        if (long.TryParse(data, out long ticketId))
        {
            Debug.Log(data + " claimTicket");
            ISFSObject obj = new SFSObject();
            obj.PutLong("ticket_id", ticketId);
            obj.PutUtfString("cmd", "claim_ticket");
            SFSConnect.Instance.SendExtensionRequest("PRINTER_CLAIM_TICKET", obj);
        }
        else
            UpdateStatusMsg(Constants.INVALID_CLAIM);
    }

    /// <summary>
    /// This and the three container properties below read layout parents from the GameR component
    /// alone, so they assume an RT1 game is loaded.
    /// </summary>
    public Transform buttonContainer
    {
        get
        {
            return game.GetComponent<GameR>().buttonContainer;
        }
    }
    public Transform leftButtonContainer
    {
        get
        {
            return game.GetComponent<GameR>().leftButtonContainer;
        }
    }
    public Transform midButtonContainer
    {
        get
        {
            return game.GetComponent<GameR>().midButtonContainer;
        }
    }
    public Transform rightButtonContainer
    {
        get
        {
            return game.GetComponent<GameR>().rightButtonContainer;
        }
    }

    /// <summary>
    /// Differs from normalSprite further down: Game52C is not covered here and gets null, and
    /// SOLRIVAN is read as the shared GameJoker type. game is not null-checked.
    /// </summary>
    internal Sprite normalSpriteJJ
    {
        get
        {
            Sprite s = null;
            switch (gameType)
            {
                case GameUtil.GameType.GameJJ1:
                case GameUtil.GameType.GameJJ2:
                case GameUtil.GameType.GameSOLRIVAN:
                    s = game.GetComponent<GameJoker>().normalSprite;
                    break;
                case GameUtil.GameType.Game16C:
                    s = game.GetComponent<GameJoker16C>().normalSprite;
                    break;
            }
            return s;
        }
    }
    /// <summary>
    /// Marker object of the GameR game, read without a type or null check like the other GameR
    /// members.
    /// </summary>
    public GameObject winMarker
    {
        get
        {
            return game.GetComponent<GameR>().winMarker;
        }
    }

    /// <summary>
    /// The if relies on Unity's implicit bool conversion on game, which is false both for null and
    /// for an object already destroyed.
    /// </summary>
    public void SplitIndicatorTxtUpdate(string split)
    {
        if (game)
        {
            game.GetComponent<GameR>().SplitIndicatorTxtUpdate(split);
        }
    }

    /// <summary>
    /// Highlight object for the wheel-based types; ResetHighlight reads this and picks the matching
    /// Highlight component. It is null for RT1 and the four newer types.
    /// </summary>
    public GameObject highlight
    {
        get
        {
            GameObject b = null;

            if (game != null)
            {
                switch (gameType)
                {
                    case GameUtil.GameType.TC1:
                        b = game.GetComponent<Game>().highlight;
                        break;
                    case GameUtil.GameType.GameS2W1:
                        b = game.GetComponent<STW1.GameSpin>().highlight;
                        break;
                    case GameUtil.GameType.GameS2W2:
                        b = game.GetComponent<STW2.GameSpin>().highlight;
                        break;
                    case GameUtil.GameType.DOUBLE_CHANCE:
                        b = game.GetComponent<GameDC>().highlight;
                        break;
                    case GameUtil.GameType.GameJJ1:
                    case GameUtil.GameType.GameJJ2:
                        b = game.GetComponent<GameJoker>().highlight;
                        break;
                    case GameUtil.GameType.GameSOLRIVAN:
                        b = game.GetComponent<SOLRIVAN.GameJoker>().highlight;
                        break;
                    case GameUtil.GameType.Game16C:
                        b = game.GetComponent<GameJoker16C>().highlight;
                        break;
                    case GameUtil.GameType.Game52C:
                        b = game.GetComponent<Game52C>().highlight;
                        break;

                }
            }
            return b;
        }
    }

    /// <summary>
    /// ShowWindow's command 2 is the Win32 SW_SHOWMINIMIZED value. It is applied to the window that
    /// GetActiveWindow reports for the calling thread, so this depends on user32 and works only on
    /// Windows.
    /// </summary>
    public void OnMinimizeButtonClick()
    {
        UIManager.ShowWindow(GetActiveWindow(), 2);
    }

    public PrinterJob printJob;

    /// <summary>
    /// Loading operation that Update polls to move the loader bar while it is not yet done.
    /// </summary>
    private AsyncOperation sceneLoadAsync;

    /// <summary>
    /// Finds the first UIManager in the scene on first access and caches it. If none exists it
    /// returns null and searches again on the next access.
    /// </summary>
    public static UIManager Instance
    {
        get
        {
            if (uiManager == null)
            {
                uiManager = FindObjectOfType<UIManager>();
            }
            return uiManager;
        }
    }
    /// <summary>
    /// Print flag that LoadGameDetails overwrites from PlayerPrefs during Init, so this default
    /// holds only until Awake runs.
    /// </summary>
    public bool Print = true;

    private string dataPath;

    public GameObject alertDialog;
    public GameObject popUpMsg;
    public GameObject updateDialog;
    public bool GameActive;

    /// <summary>
    /// Awake runs before any Start in the scene, so the saved login and print flags are in place
    /// before other components' Start methods run.
    /// </summary>
    private void Awake()
    {
        dataPath = Application.dataPath + "/Data.json";

        Init();
    }

    /// <summary>
    /// Puts the start screen into a known state, restores the remembered login, prepares the win
    /// particle objects and loads the print and claim flags. It can be called again, and each call
    /// repeats these steps.
    /// </summary>
    public void Init()
    {
        header.gameObject.SetActive(false);
        passwordDialog.SetActive(false);
        gameLoader.SetActive(false);

        // Signup sets itself up here because the signup panel's own activation state is not relied
        // on.
        signupPanel.GetComponent<Signup>().Init();

        updateDialog.SetActive(false);

        // The login toggle and the flag are cleared first, so only a stored entry whose last field
        // is "1" turns them back on in LoadUser.
        login.GetComponent<Login>().rememberMe.isOn = false;
        rememberMe = false;
        LoadUser();

        // Each Init call instantiates three new particle objects and replaces the references. They
        // start hidden and appear only when PlayWinPS activates one.
        section1WinPS = Instantiate(winParticlePrefab);
        section2WinPS = Instantiate(winParticlePrefab);
        section3WinPS = Instantiate(winParticlePrefab);

        section1WinPS.SetActive(false);
        section2WinPS.SetActive(false);
        section3WinPS.SetActive(false);

        LoadGameDetails();
    }
    public Text[] gameVersion;

    /// <summary>
    /// Updates the game version.
    /// </summary>
    private void UpdateGameVersion()
    {
        // Writes "V " followed by Application.version into each label in gameVersion; an empty
        // array leaves nothing to update.
        foreach (var gameVrsn in gameVersion)
        {
            gameVrsn.text = "V " + Application.version;
        }
    }

    void Start()
    {
        UpdateGameVersion();
        // This subscription completes the path from SwitchGame: without it, a finished download
        // would never reach OnDownloadSuccess and the loader would stay up.
        AssetLoader.Instance.onDownloadSuccess += OnDownloadSuccess;
    }

    /// <summary>
    /// Restores three boolean settings from PlayerPrefs integers. A missing key is written as 1 and
    /// read as true, a stored 0 gives false, and any other number, for example 2, gives true.
    /// </summary>
    public void LoadGameDetails()
    {

        if (PlayerPrefs.HasKey("NPLPGDcl"))
        {
            if (PlayerPrefs.GetInt("NPLPGDcl") == 0)
            {
                claimPrint = false;
            }
            else
            {
                claimPrint = true;
            }
        }
        else
        {
            // Writing the default on first run means later runs find the key and take the HasKey
            // branch.
            PlayerPrefs.SetInt("NPLPGDcl", 1);
            claimPrint = true;
        }

        if (PlayerPrefs.HasKey("NPLPGDccl"))
        {
            if (PlayerPrefs.GetInt("NPLPGDccl") == 0)
            {
                cancelPrint = false;
            }
            else
            {
                cancelPrint = true;
            }
        }
        else
        {
            PlayerPrefs.SetInt("NPLPGDccl", 1);
            cancelPrint = true;
        }


        if (PlayerPrefs.HasKey("NPLPGDP"))
        {
            if (PlayerPrefs.GetInt("NPLPGDP") == 0)
            {
                Print = false;
            }
            else
            {
                Print = true;
            }
        }
        else
        {
            PlayerPrefs.SetInt("NPLPGDP", 1);
            Print = true;
        }
    }

    /// <summary>
    /// Stores the login fields as one PlayerPrefs string in the form name, protected password,
    /// remember flag, separated by commas.
    /// </summary>
    public void SaveUser()
    {

        // Depends on an active GameObject named "Main Camera" that carries LoginController.
        // GameObject.Find returns null when it is missing or inactive, and the GetComponent call
        // then throws.
        LoginController loginC = GameObject.Find("Main Camera").GetComponent<LoginController>();
        // The password is kept protected for the current OS user (as base64, so it holds no comma).
        string s = loginC.nameInput.text + "," + Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(loginC.passInput.text), null, DataProtectionScope.CurrentUser)) + "," + (rememberMe ? "1" : "0");
        Debug.Log("Saving Data : " + loginC.nameInput.text);
        // The key joins the app identifier and version, so each version of the app keeps its own
        // saved login and a new version starts with none.
        PlayerPrefs.SetString(Application.identifier + Application.version, s);

    }

    /// <summary>
    /// Restores the name and password fields from the SaveUser string when its flag is "1", and
    /// clears them otherwise.
    /// </summary>
    public void LoadUser()
    {
        Debug.Log(Application.identifier + Application.version);
        if (PlayerPrefs.HasKey(Application.identifier + Application.version))
        {
            LoginController loginC = GameObject.Find("Main Camera").GetComponent<LoginController>();

            string s = PlayerPrefs.GetString(Application.identifier + Application.version);

            string[] datas = s.Split(',');
            // name,password,flag: only the name may hold a comma, so the last two fields are counted from the end
            int n = datas.Length;

            // Example: "name,P,1" splits into 3 parts, so the flag is datas[2], the password
            // datas[1] and the name datas[0]. A name "a,b" gives "a,b,P,1" with 4 parts, and Join
            // over the first two rebuilds "a,b".
            bool remember = datas[n - 1] == "1";

            if (remember)
            {
                loginC.nameInput.text = string.Join(",", datas, 0, n - 2);
                loginC.passInput.text = RememberedPassword(datas[n - 2]);

                rememberMeT.isOn = true;
                rememberMe = true;
            }
            else
            {
                // An entry saved with remember off still holds a password, but both fields are
                // blanked so it is not shown.
                loginC.nameInput.text = string.Empty;
                loginC.passInput.text = string.Empty;
                rememberMeT.isOn = false;
            }
        }
        else
        {
            rememberMeT.isOn = false;
            // No remembered user leaves the other settings (the print toggles, LoadGameDetails) as kept.
        }
    }
    /// <summary>
    /// The toggle LoadUser sets. It is a different reference from the Login component's rememberMe
    /// toggle that Init and RemeberToggle set.
    /// </summary>
    public Toggle rememberMeT;

    // SaveUser's protected password; an entry saved before it was protected holds it plain.
    static string RememberedPassword(string stored)
    {
        try
        {
            // Reverses SaveUser: base64 decode, DPAPI unprotect with no extra entropy for the
            // current user, then UTF-8 decode.
            return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(stored), null, DataProtectionScope.CurrentUser));
        }
        catch (Exception e) when (e is FormatException || e is CryptographicException)
        {
            // FormatException comes from text that is not base64, and CryptographicException from
            // data not protected for this user. Either way the stored text is used as the password
            // as is; other exception types still propagate.
            return stored;
        }
    }

    internal void SavePrintToggleData()
    {
        if (Print)
        {
            PlayerPrefs.SetInt("NPLPGDP", 0);
        }
        else
        {
            PlayerPrefs.SetInt("NPLPGDP", 1);
        }
    }

    /// <summary>
    /// The only gc reader here with a guard: it returns 0 until AssignInterface has bound a game.
    /// </summary>
    internal int gameTime
    {
        get
        {
            int i = 0;
            if (gc != null)
            {
                i = gc.gameTime;
            }
            return i;
        }
    }

    /// <summary>
    /// Pass-through to gc with no local state; it needs a loaded game.
    /// </summary>
    internal bool powerSpinMode
    {
        get
        {
            return gc.powerSpinMode;
        }
        set
        {
            gc.powerSpinMode = value;
        }
    }

    /// <summary>
    /// Pass-through to gc, like powerSpinMode, so it needs a loaded game as well.
    /// </summary>
    internal int powerSpinValue
    {
        get
        {
            return gc.powerSpinValue;
        }
        set
        {
            gc.powerSpinValue = value;
        }
    }

    /// <summary>
    /// Covers the same fourteen types that AssignInterface binds, but does not check game for null.
    /// AutoClaim and SendAutoClaimRequest read it, so they need a loaded game.
    /// </summary>
    internal Toggle autoClaimCheckBox
    {
        get
        {
            Toggle b = null;
            switch (gameType)
            {
                case GameUtil.GameType.TC1:
                    b = game.GetComponent<Game>().autoClaimToggle;
                    break;
                case GameUtil.GameType.GameS2W1:
                    b = game.GetComponent<STW1.GameSpin>().autoClaimToggle;
                    break;
                case GameUtil.GameType.GameS2W2:
                    b = game.GetComponent<STW2.GameSpin>().autoClaimToggle;
                    break;
                case GameUtil.GameType.GameJJ1:
                case GameUtil.GameType.GameJJ2:
                    b = game.GetComponent<GameJoker>().autoClaimToggle;
                    break;
                case GameUtil.GameType.GameSOLRIVAN:
                    b = game.GetComponent<SOLRIVAN.GameJoker>().autoClaimToggle;
                    break;
                case GameUtil.GameType.DOUBLE_CHANCE:
                    b = game.GetComponent<GameDC>().autoClaimToggle;
                    break;
                case GameUtil.GameType.RT1:
                    b = game.GetComponent<GameR>().autoClaimToggle;
                    break;
                case GameUtil.GameType.Game16C:
                    b = game.GetComponent<GameJoker16C>().autoClaimToggle;
                    break;
                case GameUtil.GameType.Game52C:
                    b = game.GetComponent<Game52C>().autoClaimToggle;
                    break;
                case GameUtil.GameType.ABC1:
                    b = game.GetComponent<ABC1.GameAB>().autoClaimToggle;
                    break;
                case GameUtil.GameType.TFC1:
                    b = game.GetComponent<TFC1.GameTFC>().autoClaimToggle;
                    break;
                case GameUtil.GameType.HR1:
                    b = game.GetComponent<HR1.GameTez>().autoClaimToggle;
                    break;
                case GameUtil.GameType.DC_AB1:
                    b = game.GetComponent<AB1.GameAB>().autoClaimToggle;
                    break;
            }
            return b;
        }
    }
    /// <summary>
    /// Flips the flag and keeps the Login component's toggle in step with it; the new state is
    /// written to PlayerPrefs only when SaveUser runs.
    /// </summary>
    public void RemeberToggle()
    {
        if (rememberMe)
        {
            login.GetComponent<Login>().rememberMe.isOn = false;
            rememberMe = false;
        }
        else
        {
            login.GetComponent<Login>().rememberMe.isOn = true;
            rememberMe = true;
        }
    }

    /// <summary>
    /// Per-frame work: a key chord that clears one stored entry, and the loader bar while a scene
    /// operation runs.
    /// </summary>
    void Update()
    {
        // GetKey is true on every frame that both keys are held, so the entry keyed "PJ" plus the
        // app version is deleted repeatedly while C and L stay down.
        if (Input.GetKey(KeyCode.C) && Input.GetKey(KeyCode.L))
        {
            PlayerPrefs.DeleteKey("PJ"+Application.version);
        }

        if (sceneLoadAsync != null && sceneLoadAsync.isDone == false)
        {
            // Unity's AsyncOperation.progress stops at 0.9 until activation, so dividing by 0.9
            // maps that point to a full bar. For example, 0.45 shows as 0.5 and 0.9 shows as 1;
            // the clamp keeps the value within 0 to 1.
            float progress = Mathf.Clamp(sceneLoadAsync.progress / .9f, 0f, 1f);
            gameLoader.GetComponent<GenericLoader>().SetProgress(progress);
        }
    }

    /// <summary>
    /// Called from InitGame after gc.Init, so the game's slot info exists before the random-bet
    /// buttons are wired to it.
    /// </summary>
    void InitSlotInfo()
    {

        if (game != null)
        {
            switch (gameType)
            {
                case GameUtil.GameType.TC1:
                    game.GetComponent<Game>().InitSlotInfo();
                    // TC1 wires three sections of random-bet buttons and DOUBLE_CHANCE wires two;
                    // the section numbers passed on start at 1.
                    initRandomBetUI(game.GetComponent<Game>().randBetBtns1, game.GetComponent<Game>().randBetChips1, 1);
                    initRandomBetUI(game.GetComponent<Game>().randBetBtns2, game.GetComponent<Game>().randBetChips2, 2);
                    initRandomBetUI(game.GetComponent<Game>().randBetBtns3, game.GetComponent<Game>().randBetChips3, 3);
                    break;
                case GameUtil.GameType.DOUBLE_CHANCE:
                    game.GetComponent<GameDC>().InitSlotInfo();
                    initRandomBetUI(game.GetComponent<GameDC>().randBetBtns1, game.GetComponent<GameDC>().randBetChips1, 1);
                    initRandomBetUI(game.GetComponent<GameDC>().randBetBtns2, game.GetComponent<GameDC>().randBetChips2, 2);
                    break;
            }
        }
    }
    /// <summary>
    /// Adds one click listener per button that places a random bet of that button's chip in the
    /// given section. Listeners are added here and never removed, so this runs once for each loaded
    /// game object.
    /// </summary>
    void initRandomBetUI(Button[] randButtons, int[] secRandBetChips, int section)
    {
        // secRandBetChips must be at least as long as randButtons, because index i is read from
        // both arrays.
        for (int i = 0; i < randButtons.Length; i++)
        {
            // Copying into locals inside the loop gives each delegate its own chip and button. The
            // for-loop variable i is a single shared variable, so a lambda using it would see its
            // final value, randButtons.Length.
            int randomChip = secRandBetChips[i];
            Button randButton = randButtons[i];
            randButtons[i].onClick.AddListener(delegate
            {
                RandBet(section, randomChip, randButton);
            });
        }
    }
    /// <summary>
    /// Sends a click on to the loaded game's RandBet. Types other than TC1, S2W1, S2W2 and
    /// DOUBLE_CHANCE ignore it.
    /// </summary>
    void RandBet(int section, int randomChip, Button button)
    {
        if (game != null)
        {
            switch (gameType)
            {
                case GameUtil.GameType.TC1:
                    game.GetComponent<Game>().RandBet(section, randomChip, button);
                    break;
                case GameUtil.GameType.GameS2W1:
                    game.GetComponent<STW1.GameSpin>().RandBet(section, randomChip, button);
                    break;
                case GameUtil.GameType.GameS2W2:
                    game.GetComponent<STW2.GameSpin>().RandBet(section, randomChip, button);
                    break;
                case GameUtil.GameType.DOUBLE_CHANCE:
                    game.GetComponent<GameDC>().RandBet(section, randomChip, button);
                    break;
            }
        }
    }
    /// <summary>
    /// Clears the left random bets in the current game. Types not listed, and the case where no
    /// game is loaded, do nothing.
    /// </summary>
    public void OnClearLeftRandom()
    {
        if (game != null)
        {
            switch (gameType)
            {
                case GameUtil.GameType.TC1:
                    game.GetComponent<Game>().OnClearLeftRandom();
                    break;
                case GameUtil.GameType.DOUBLE_CHANCE:
                    game.GetComponent<GameDC>().OnClearLeftRandom();
                    break;
                case GameUtil.GameType.GameS2W1:
                    game.GetComponent<STW1.GameSpin>().OnClearLeftRandom();
                    break;
                case GameUtil.GameType.GameS2W2:
                    game.GetComponent<STW2.GameSpin>().OnClearLeftRandom();
                    break;
                case GameUtil.GameType.GameJJ1:
                case GameUtil.GameType.GameJJ2:
                case GameUtil.GameType.GameSOLRIVAN:
                    game.GetComponent<GameJoker>().OnClearLeftRandom();
                    break;
                case GameUtil.GameType.Game16C:
                    game.GetComponent<GameJoker16C>().OnClearLeftRandom();
                    break;
            }
        }
    }
    /// <summary>
    /// Only TC1 has a right-side random clear; for any other type this does nothing.
    /// </summary>
    public void OnClearRightRandom()
    {
        if (game != null)
        {
            switch (gameType)
            {
                case GameUtil.GameType.TC1:
                    game.GetComponent<Game>().OnClearRightRandom();
                    break;
            }
        }
    }

    /// <summary>
    /// Shows or hides the login and lobby together, and gives the login button holder the same
    /// state as the login screen.
    /// </summary>
    public void ResetLoginAndLobby(bool enableLogin, bool enableLobby)
    {
        EnableLogin(enableLogin);
        EnableLobby(enableLobby);

        login.GetComponent<Login>().EnableBtnHolderBg(enableLogin);
    }

    public void EnableLogin(bool enable)
    {
        login.SetActive(enable);
    }

    public void EnableLobby(bool enable)
    {
        lobby.SetActive(enable);
    }

    public void EnableHeader(bool enable)
    {
        header.gameObject.SetActive(enable);
    }

    /// <summary>
    /// Joker-style sprite lookup, including Game52C. It returns null for other types and reads game
    /// without a null check.
    /// </summary>
    public Sprite normalSprite
    {
        get
        {
            Sprite s = null;
            switch (gameType)
            {
                case GameUtil.GameType.GameJJ1:
                case GameUtil.GameType.GameJJ2:
                case GameUtil.GameType.GameSOLRIVAN:
                    s = game.GetComponent<GameJoker>().normalSprite;
                    break;
                case GameUtil.GameType.Game16C:
                    s = game.GetComponent<GameJoker16C>().normalSprite;
                    break;
                case GameUtil.GameType.Game52C:
                    s = game.GetComponent<Game52C>().normalSprite;
                    break;
            }
            return s;
        }
    }
    /// <summary>
    /// Same three-way lookup as normalSprite, for the bet sprite.
    /// </summary>
    public Sprite betSprite
    {
        get
        {
            Sprite b = null;
            switch (gameType)
            {
                case GameUtil.GameType.GameJJ1:
                case GameUtil.GameType.GameJJ2:
                case GameUtil.GameType.GameSOLRIVAN:
                    b = game.GetComponent<GameJoker>().betSprite;
                    break;
                case GameUtil.GameType.Game16C:
                    b = game.GetComponent<GameJoker16C>().betSprite;
                    break;
                case GameUtil.GameType.Game52C:
                    b = game.GetComponent<Game52C>().betSprite;
                    break;
            }
            return b;
        }
    }

    /// <summary>
    /// Tab caption for the game types that SwitchTab shows. Types not listed return null, which
    /// leaves GameNameTxt without text.
    /// </summary>
    string GameName()
    {
        string s = null;
        switch (gameType)
        {
            case GameUtil.GameType.GameS2W1:
                s = "SPIN2WIN TIMER";
                break;
            case GameUtil.GameType.TC1:
                s = "TRIPLE CHANCE TIMER";
                break;
            case GameUtil.GameType.DOUBLE_CHANCE:
                s = "DOUBLE CHANCE TIMER";
                break;

            case GameUtil.GameType.GameJJ1:
            case GameUtil.GameType.GameJJ2:
            case GameUtil.GameType.GameSOLRIVAN:
                s = "JEETO JOKER TIMER";
                break;
            case GameUtil.GameType.Game16C:
                s = "16 CARDS TIMER";
                break;
            case GameUtil.GameType.Game52C:
                s = "52 CARDS TIMER";
                break;
            case GameUtil.GameType.RT1:
                s = "JEETO VIP 36 TIMER";
                break;
        }
        return s;
    }
    /// <summary>
    /// lobby true dresses the header and tabs for the lobby; false dresses them for the loaded
    /// game. Each game type has its own layout, and types not listed, such as ABC1 or HR1, change
    /// nothing.
    /// </summary>
    public void SwitchTab(bool lobby)
    {
        switch (gameType)
        {
            case GameUtil.GameType.TC1:
                {
                    if (lobby)
                    {
                        bulletinBoard.GetComponent<BulletinBoard>().Enable(true);
                        SwapLobbyTabSprite(true);
                        SwapTCTabSprite(false);
                        lobbyTab.SetActive(true);
                        header.ToggleLoobyFontOpacity(false);
                        header.logo.SetActive(false);
                        EnableWinLabel(false);
                        // The lobby label colour differs between the two states: (73, 29, 1) in
                        // the lobby and (68, 48, 11) in the game.
                        lobbyText.color = new Color32(73, 29, 01, 255);
                        EnablePasswordButton(true);
                    }
                    else
                    {
                        bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                        // The lobby tab is made non-interactable on entering a game, and this
                        // method never makes it interactable again.
                        lobbyTab.GetComponent<Button>().interactable = false;
                        lobbyText.color = new Color32(68, 48, 11, 255);
                        SwapLobbyTabSprite(false);
                        SwapTCTabSprite(true);
                        lobbyTab.SetActive(true);
                        tripleChanceTab.SetActive(true);
                        GameNameTxt.text = GameName();
                        header.ToggleLoobyFontOpacity(true);
                        EnablePasswordButton(false);
                        header.SwitchGame(gameType);
                        header.logo.SetActive(true);
                        // TC1 and DOUBLE_CHANCE place the logo at the fixed local position (-265,
                        // -20) at unit scale in the game tab.
                        header.logo.transform.localPosition=new Vector3(-265,-20,0);
                        header.logo.transform.localScale = new Vector3(1, 1, 1);
                    }
                }
                break;
            case GameUtil.GameType.GameS2W1:
                {
                    if (lobby)
                    {
                        bulletinBoard.GetComponent<BulletinBoard>().Enable(true);
                        SwapLobbyTabSprite(true);
                        SwapTCTabSprite(false);
                        // S2W1 switches the header's first two children by index: in the lobby the
                        // first is shown and the second hidden; in the game both are shown.
                        header.transform.GetChild(0).gameObject.SetActive(true);
                        header.transform.GetChild(1).gameObject.SetActive(false);
                        EnableWinLabel(false);
                        lobbyText.gameObject.SetActive(false);
                        EnablePasswordButton(true);
                    }
                    else
                    {
                        // Clears the result text before the game tab shows. It depends on gameType
                        // already being GameS2W1 so that GetResultTxt finds the STW1 text.
                        GetResultTxt().text = string.Empty;
                        header.transform.GetChild(0).gameObject.SetActive(true);
                        header.transform.GetChild(1).gameObject.SetActive(true);
                        bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                        lobbyTab.GetComponent<Button>().interactable = false;
                        lobbyText.gameObject.SetActive(true);
                        SwapLobbyTabSprite(false);
                        SwapTCTabSprite(true);
                        lobbyTab.SetActive(true);
                        tripleChanceTab.SetActive(true);
                        GameNameTxt.text = GameName();
                        // Goes through the static uiManager field, which Instance fills, rather
                        // than this object.
                        uiManager.EnablePasswordButton(false);
                        header.SwitchGame(gameType);
                        header.logo.SetActive(false);
                    }
                }
                break;
            case GameUtil.GameType.DOUBLE_CHANCE:
                {
                    if (lobby)
                    {
                        bulletinBoard.GetComponent<BulletinBoard>().Enable(true);
                        SwapLobbyTabSprite(true);
                        SwapTCTabSprite(false);
                        lobbyTab.SetActive(true);
                        EnableWinLabel(false);
                        lobbyText.gameObject.SetActive(false);
                        EnablePasswordButton(true);
                    }
                    else
                    {
                        bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                        lobbyTab.GetComponent<Button>().interactable = false;
                        lobbyText.gameObject.SetActive(true);
                        SwapLobbyTabSprite(false);
                        SwapTCTabSprite(true);
                        lobbyTab.SetActive(true);
                        tripleChanceTab.SetActive(true);
                        GameNameTxt.text = GameName();
                        EnablePasswordButton(false);
                        header.SwitchGame(gameType);
                        header.logo.SetActive(true);
                        header.logo.transform.localPosition=new Vector3(-265, -20, 0);
                        header.logo.transform.localScale = new Vector3(1, 1, 1);
                    }
                }
                break;
            case GameUtil.GameType.GameJJ1:
            case GameUtil.GameType.GameJJ2:
            case GameUtil.GameType.GameSOLRIVAN:
                {
                    if (lobby)
                    {
                        // The joker-style lobby state leaves the bulletin board and lobby tab as
                        // they are and only restores sprites, labels and the password button.
                        SwapLobbyTabSprite(true);
                        SwapTCTabSprite(false);
                        EnableWinLabel(false);
                        EnableWinLabel(false);
                        lobbyText.gameObject.SetActive(true);
                        EnablePasswordButton(true);
                        header.logo.SetActive(false);
                    }
                    else
                    {
                        uiManager.EnablePasswordButton(false);
                        bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                        lobbyTab.GetComponent<Button>().interactable = false;
                        lobbyText.gameObject.SetActive(true);
                        SwapLobbyTabSprite(false);
                        SwapTCTabSprite(true);
                        lobbyTab.SetActive(true);
                        tripleChanceTab.SetActive(true);
                        GameNameTxt.text = GameName();
                        header.SwitchGame(gameType);
                    }
                }
                break;
            case GameUtil.GameType.Game16C:
            case GameUtil.GameType.Game52C:
                {
                    if (lobby)
                    {
                        SwapLobbyTabSprite(true);
                        SwapTCTabSprite(false);
                        EnableWinLabel(false);
                        EnableWinLabel(false);
                        lobbyText.gameObject.SetActive(true);
                        EnablePasswordButton(true);
                        header.logo.SetActive(false);
                    }
                    else
                    {
                        uiManager.EnablePasswordButton(false);
                        bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                        lobbyTab.GetComponent<Button>().interactable = false;
                        lobbyText.gameObject.SetActive(true);
                        SwapLobbyTabSprite(false);
                        SwapTCTabSprite(true);
                        lobbyTab.SetActive(true);
                        tripleChanceTab.SetActive(true);
                        GameNameTxt.text = GameName();
                        header.SwitchGame(gameType);
                    }
                }
                break;
            case GameUtil.GameType.RT1:
                {
                    if (lobby)
                    {
                        SwapLobbyTabSprite(true);
                        SwapTCTabSprite(false);
                        EnableWinLabel(false);
                        lobbyText.gameObject.SetActive(true);
                        EnablePasswordButton(true);
                    }
                    else
                    {
                        uiManager.EnablePasswordButton(false);
                        bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                        lobbyTab.GetComponent<Button>().interactable = false;
                        lobbyText.gameObject.SetActive(true);
                        SwapLobbyTabSprite(false);
                        SwapTCTabSprite(true);
                        lobbyTab.SetActive(true);
                        tripleChanceTab.SetActive(true);
                        GameNameTxt.text = GameName();
                        header.SwitchGame(gameType);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Lobby tab sprite: the enabled sprite when enable is true, otherwise the disabled one. The
    /// game tab uses the same sprite pair in SwapTCTabSprite.
    /// </summary>
    public void SwapLobbyTabSprite(bool enable)
    {
        if (enable)
        {
            lobbyTab.GetComponent<Image>().sprite = tabEnableSprite;
        }
        else
        {
            lobbyTab.GetComponent<Image>().sprite = tabDisableSprite;
        }
    }

    public void SwapTCTabSprite(bool enable)
    {
        if (enable)
        {
            tripleChanceTab.GetComponent<Image>().sprite = tabEnableSprite;
        }
        else
        {
            tripleChanceTab.GetComponent<Image>().sprite = tabDisableSprite;
        }
    }

    /// <summary>
    /// Seat lookup exists only for TC1 and DOUBLE_CHANCE; any other type, or no game, returns null.
    /// </summary>
    public GameObject GetSeatBySeatNo(string seatNo)
    {
        GameObject seat = null;

        if (game != null)
        {
            switch (gameType)
            {
                case GameUtil.GameType.TC1:
                    seat = game.GetComponent<Game>().GetSeatBySeatNo(seatNo);
                    break;
                case GameUtil.GameType.DOUBLE_CHANCE:
                    seat = game.GetComponent<GameDC>().GetSeatBySeatNo(seatNo);
                    break;
            }
        }
        return seat;
    }

    public void PopulatePaySlip(ISFSArray betPaySlips, int section)
    {
    }
    public void EnablePasswordButton(bool enable)
    {
        // The key button's interactable state is set here. SwitchTab turns it on in the lobby and
        // off in a game, and UpdateInitResponse turns it off for a zero or negative balance.
        keyBtn.GetComponent<Button>().interactable = enable;
    }

    /// <summary>
    /// Sends the button type and state to the loaded game's own EnablePlayButton. The four newer
    /// types and the no-game case are ignored.
    /// </summary>
    public void EnablePlayButton(GameUtil.ButtonType bttonType, bool enable)
    {
        if (game != null)
        {
            switch (gameType)
            {
                case GameUtil.GameType.TC1:
                    game.GetComponent<Game>().EnablePlayButton(bttonType, enable);
                    break;
                case GameUtil.GameType.GameS2W1:
                    game.GetComponent<STW1.GameSpin>().EnablePlayButton(bttonType, enable);
                    break;
                case GameUtil.GameType.GameS2W2:
                    game.GetComponent<STW2.GameSpin>().EnablePlayButton(bttonType, enable);
                    break;
                case GameUtil.GameType.DOUBLE_CHANCE:
                    game.GetComponent<GameDC>().EnablePlayButton(bttonType, enable);
                    break;
                case GameUtil.GameType.GameJJ1:
                case GameUtil.GameType.GameJJ2:
                case GameUtil.GameType.GameSOLRIVAN:
                    game.GetComponent<GameJoker>().EnablePlayButton(bttonType, enable);
                    break;
                case GameUtil.GameType.Game16C:
                    game.GetComponent<GameJoker16C>().EnablePlayButton(bttonType, enable);
                    break;
                case GameUtil.GameType.Game52C:
                    game.GetComponent<Game52C>().EnablePlayButton(bttonType, enable);
                    break;
                case GameUtil.GameType.RT1:
                    game.GetComponent<GameR>().EnablePlayButton(bttonType, enable);
                    break;
            }
        }
    }

    /// <summary>
    /// Shows or hides the win label in the loaded game. SwitchTab calls this when returning to the
    /// lobby, which does nothing if no game is loaded.
    /// </summary>
    public void EnableWinLabel(bool enable)
    {
        if (game != null)
        {
            switch (gameType)
            {
                case GameUtil.GameType.TC1:
                    game.GetComponent<Game>().EnableWinLabel(enable);
                    break;
                case GameUtil.GameType.GameS2W1:
                    game.GetComponent<STW1.GameSpin>().EnableWinLabel(enable);
                    break;
                case GameUtil.GameType.GameS2W2:
                    game.GetComponent<STW2.GameSpin>().EnableWinLabel(enable);
                    break;
                case GameUtil.GameType.DOUBLE_CHANCE:
                    game.GetComponent<GameDC>().EnableWinLabel(enable);
                    break;
                case GameUtil.GameType.GameJJ1:
                case GameUtil.GameType.GameJJ2:
                case GameUtil.GameType.GameSOLRIVAN:
                    game.GetComponent<GameJoker>().EnableWinLabel(enable);
                    break;
                case GameUtil.GameType.Game16C:
                    game.GetComponent<GameJoker16C>().EnableWinLabel(enable);
                    break;
                case GameUtil.GameType.Game52C:
                    game.GetComponent<Game52C>().EnableWinLabel(enable);
                    break;
                case GameUtil.GameType.RT1:
                    game.GetComponent<GameR>().EnableWinLabel(enable);
                    break;
            }
        }
    }
    /// <summary>
    /// Starts loading another game. The id is kept for InitGame, the loader is shown and any
    /// current game object is destroyed before the new one is requested.
    /// </summary>
    public void SwitchGame(GameUtil.GameType gameType, string gameID)
    {
        currentGameID = gameID;
        gameLoader.SetActive(true);

        if (game != null)
        {
            // Unity destroys the object at the end of the frame. The game field keeps the stale
            // reference until OnDownloadSuccess overwrites it, and Unity's null test treats the
            // destroyed object as null.
            Destroy(game);
        }

        // Loader progress here and in WaitForSceneLoad is set to random values in fixed bands
        // (0.17 to 0.30, then 0.3 to 0.8, then 0.8 to 1); it does not measure the download.
        gameLoader.GetComponent<GenericLoader>().progress = Random.Range(0.17f, 0.30f);
        // StartCoroutine runs WaitForSceneLoad straight away up to its first yield, so gameType
        // already holds the new value when SwitchGame returns.
        StartCoroutine(WaitForSceneLoad(gameType));
    }

    /// <summary>
    /// Receives the downloaded game, places it full-size under the main Canvas, binds gc,
    /// initialises it and switches the UI from the lobby to the game.
    /// </summary>
    public void OnDownloadSuccess(GameObject game)
    {
        Debug.Log("OnDownloadSuccess: "+game);

        // When the scene "Game90" is loaded, the object passed in is replaced by the first child
        // of a Canvas root in that scene. If several Canvas roots have children, the last one
        // visited wins.
        Scene scene = SceneManager.GetSceneByName("Game90");

        if (scene.isLoaded)
        {
            var go = scene.GetRootGameObjects();
            foreach (GameObject g in go)
            {
                var c = g.GetComponent<Canvas>();
                if (c != null)
                {
                    if (g.transform.childCount > 0)
                    {
                        Debug.Log("obj: " + g.transform.GetChild(0).gameObject.name);
                        game = g.transform.GetChild(0).gameObject;
                    }
                }
            }
        }

        this.game = game;
        // Needs a GameObject named "Canvas". Moving the position after the first offset reset
        // changes the offsets again, which is why offsetMin and offsetMax are zeroed a second time
        // afterwards.
        this.game.transform.SetParent(GameObject.Find("Canvas").transform);
        this.game.transform.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        this.game.transform.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        this.game.transform.GetComponent<RectTransform>().transform.position = new Vector3(0, 0, 0);
        this.game.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        this.game.transform.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        this.game.transform.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

        // Order matters here: gc has to be bound before InitGame calls gc.Init, and the game has
        // to be initialised before SwitchTab and ResetHighlight read its parts.
        AssignInterface();

        InitGame(currentGameID);

        this.game.SetActive(true);
        // As the first sibling it is drawn before the other children of Canvas, so the header and
        // dialogs render on top of it.
        this.game.transform.SetAsFirstSibling();
        gameLoader.SetActive(false);
        frontPanel.SetActive(false);
        ResetHighlight();
        Galnevio.GameController gController = GameObject.Find("Main Camera").GetComponent<Galnevio.GameController>();
        SwitchTab(false);
        // The GameController on "Main Camera" registers its listeners before sending the spawn
        // request, so the reply to that request has a handler ready.
        gController.AddListener();
        gController.SendSpawnRequest();
    }

    /// <summary>
    /// Binds gc to the component of the game type that WaitForSceneLoad set. A type not listed
    /// leaves gc pointing at the previous game's component.
    /// </summary>
    void AssignInterface()
    {
        switch (gameType)
        {
            case GameUtil.GameType.TC1:
                gc = game.GetComponent<Game>();
                break;
            case GameUtil.GameType.GameS2W1:
                gc = game.GetComponent<STW1.GameSpin>();
                break;
            case GameUtil.GameType.GameS2W2:
                gc = game.GetComponent<STW2.GameSpin>();
                break;
            case GameUtil.GameType.DOUBLE_CHANCE:
                gc = game.GetComponent<GameDC>();
                break;
            case GameUtil.GameType.GameJJ1:
                gc = game.GetComponent<GameJoker>();
                break;
            case GameUtil.GameType.GameJJ2:
                gc = game.GetComponent<GameJoker>();
                break;
            case GameUtil.GameType.GameSOLRIVAN:
                gc = game.GetComponent<SOLRIVAN.GameJoker>();
                break;
            case GameUtil.GameType.Game16C:
                gc = game.GetComponent<GameJoker16C>();
                break;
            case GameUtil.GameType.Game52C:
                gc = game.GetComponent<Game52C>();
                break;
            case GameUtil.GameType.RT1:
                gc = game.GetComponent<GameR>();
                break;
            case GameUtil.GameType.ABC1:
                gc = game.GetComponent<ABC1.GameAB>();
                break;
            case GameUtil.GameType.TFC1:
                gc = game.GetComponent<TFC1.GameTFC>();
                break;
            case GameUtil.GameType.HR1:
                gc = game.GetComponent<HR1.GameTez>();
                break;
            case GameUtil.GameType.DC_AB1:
                gc = game.GetComponent<AB1.GameAB>();
                break;
        }
    }

    /// <summary>
    /// Resets the highlight of the current game. 16C and 52C use the shared HighLightJJ component,
    /// while SOLRIVAN uses its own. The highlight property is not null-checked here.
    /// </summary>
    public void ResetHighlight()
    {
        switch (gameType)
        {
            case GameUtil.GameType.DOUBLE_CHANCE:
            case GameUtil.GameType.TC1:
                highlight.GetComponent<Highlight>().Reset();
                break;
            case GameUtil.GameType.GameS2W1:
                highlight.GetComponent<STW1.HighlightSTW>().Reset();
                break;
            case GameUtil.GameType.GameS2W2:
                highlight.GetComponent<STW2.HighlightSTW>().Reset();
                break;
            case GameUtil.GameType.GameJJ1:
            case GameUtil.GameType.GameJJ2:
                highlight.GetComponent<HighLightJJ>().Reset();
                break;
            case GameUtil.GameType.GameSOLRIVAN:
                highlight.GetComponent<SOLRIVAN.HighLightJJ>().Reset();
                break;
            case GameUtil.GameType.Game16C:
                highlight.GetComponent<HighLightJJ>().Reset();
                break;
            case GameUtil.GameType.Game52C:
                highlight.GetComponent<HighLightJJ>().Reset();
                break;
        }
    }

    /// <summary>
    /// gc.Init receives the game id stored by SwitchGame; InitSlotInfo then wires the random-bet
    /// buttons, which need the initialised game.
    /// </summary>
    private void InitGame(string rName)
    {
        gc.Init(rName);
        InitSlotInfo();
    }

    /// <summary>
    /// Maps the game type to an asset bundle and scene name, sets the wheel sound and gameType, and
    /// then waits on AssetLoader's download.
    /// </summary>
    IEnumerator WaitForSceneLoad(GameUtil.GameType gameType)
    {
        string sceneName = string.Empty;
        string assetBundleName = string.Empty;

        switch (gameType)
        {
            case GameUtil.GameType.GameS2W1:
                // The wheel sound clip is chosen per type. RT1 gets its own clip, while ABC1,
                // TFC1, HR1 and DC_AB1 leave the previous clip in place.
                GameController.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipJJ;
                assetBundleName = "stw1";
                sceneName = "GameS2W";
                break;
            case GameUtil.GameType.GameS2W2:
                GameController.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipSTW2;
                assetBundleName = "stw2";
                sceneName = "GameS2W2";
                break;
            case GameUtil.GameType.TC1:
                GameController.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipJJ;
                assetBundleName = "tc1";
                sceneName = "Game90";
                break;
            case GameUtil.GameType.DOUBLE_CHANCE:
                GameController.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipJJ;
                assetBundleName = "dc1";
                sceneName = "GameDC";
                break;
            case GameUtil.GameType.GameJJ1:
                GameController.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipJJ;
                assetBundleName = "jj1";
                sceneName = "GameJJ_PS";
                break;
            case GameUtil.GameType.GameSOLRIVAN:
                GameController.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipJJ;
                assetBundleName = "solrivan";
                sceneName = "GameSOLRIVAN";
                break;
            case GameUtil.GameType.GameJJ2:
                GameController.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipJJ;
                assetBundleName = "jj2";
                sceneName = "GameJJ2";
                break;
            case GameUtil.GameType.Game16C:
                GameController.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipJJ;
                assetBundleName = "jj2";
                sceneName = "Game16C";
                break;
            case GameUtil.GameType.Game52C:
                GameController.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipJJ;
                assetBundleName = "fc1";
                sceneName = "Game52C";
                break;
            case GameUtil.GameType.RT1:
                assetBundleName = "rt1";
                sceneName = "GameR";
                GameController.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelR;
                break;
            case GameUtil.GameType.ABC1:
                assetBundleName = "abc1";
                sceneName = "GameABC";
                break;
            case GameUtil.GameType.TFC1:
                assetBundleName = "tfc1";
                sceneName = "GameTFC1";
                break;
            case GameUtil.GameType.HR1:
                assetBundleName = "hr1";
                sceneName = "GameTez";
                break;
            case GameUtil.GameType.DC_AB1:
                assetBundleName = "ab1";
                sceneName = "GameAB";
                break;
        }

        // The parameter shadows the property, so this.gameType is needed. It is set before the
        // download so that OnDownloadSuccess reads the new type.
        this.gameType = gameType;
        gameLoader.GetComponent<GenericLoader>().progress = Random.Range(0.3f, 0.80f);


        gameLoader.GetComponent<GenericLoader>().progress = Random.Range(0.8f, 1f);


        // The nested coroutine finishes before this one does. A type not in the switch reaches
        // this point with an empty bundle name and scene name.
        yield return StartCoroutine(AssetLoader.Instance.DownloadAsset(assetBundleName, sceneName));
    }

    /// <summary>
    /// Tells the loaded game to show the given in-play chip amount; gc is not checked for null.
    /// </summary>
    internal void UpdateInPlayChips(int chips)
    {
        gc.UpdatePlayForChips(chips);
    }

    /// <summary>
    /// Unloads a game scene. The current game object is first moved into the scene's Canvas, so it
    /// is unloaded together with the scene.
    /// </summary>
    public void UnloadGameScene(string sceneName)
    {
        Scene scene = SceneManager.GetSceneByName(sceneName);

        if (scene.isLoaded)
        {
            var go = scene.GetRootGameObjects();
            foreach (GameObject g in go)
            {
                var c = g.GetComponent<Canvas>();
                if (c != null)
                {
                    // With more than one Canvas root in the scene, the game object ends up under
                    // the last one visited.
                    game.transform.SetParent(c.transform);
                }
            }
            SceneManager.UnloadSceneAsync(scene);
        }
    }

    /// <summary>
    /// ClaimTicket uses this for its invalid-input message, so that path also needs a loaded game.
    /// </summary>
    public void UpdateStatusMsg(string msg)
    {
        gc.UpdateStatusMsg(msg);
    }
    /// <summary>
    /// The tray is the parent of the GameR component's winNumberI object; like the other GameR
    /// reads, it has no type check.
    /// </summary>
    public GameObject GetWinImageTray
    {
        get
        {
            return game.GetComponent<GameR>().winNumberI.transform.parent.gameObject;
        }
    }

    /// <summary>
    /// Result holder of the joker-style games. It is null for other types, and game is not
    /// null-checked.
    /// </summary>
    public Transform ResultJJ
    {
        get
        {
            Transform t = null;

            switch (gameType)
            {
                case GameUtil.GameType.GameJJ1:
                case GameUtil.GameType.GameJJ2:
                case GameUtil.GameType.GameSOLRIVAN:
                    t = game.GetComponent<GameJoker>().Result;
                    break;
                case GameUtil.GameType.Game16C:
                    t = game.GetComponent<GameJoker16C>().Result;
                    break;
                case GameUtil.GameType.Game52C:
                    t = game.GetComponent<Game52C>().Result;
                    break;
            }
            return t;
        }
    }
    /// <summary>
    /// In-play amount held by the loaded game; it has no local copy here.
    /// </summary>
    public int inPlay
    {
        get
        {
            return gc.inPlay;
        }
        set
        {
            gc.inPlay = value;
        }
    }
    /// <summary>
    /// Returns the game's dictionary reference itself, so changes made through it act on the game's
    /// previous bets.
    /// </summary>
    public Dictionary<string, int> previousBet
    {
        get
        {
            return gc.previousBet;
        }
        set
        {
            gc.previousBet = value;
        }
    }
    /// <summary>
    /// Same shared-reference pass-through as previousBet, for previous group bets.
    /// </summary>
    public Dictionary<string, int> previousGroupBet
    {
        get
        {
            return gc.previousGroupBet;
        }
        set
        {
            gc.previousGroupBet = value;
        }
    }
    /// <summary>
    /// Index of the active triple-bet tab, read from and written to gc.
    /// </summary>
    public int tripleBetTabIndex
    {
        get
        {
            return gc.tripleBetTabIndex;
        }
        set
        {
            gc.tripleBetTabIndex = value;
        }
    }

    /// <summary>
    /// S2W2 exposes its result as a component, so GetComponent takes the Text from it. Types
    /// outside TC1, S2W1, S2W2, DOUBLE_CHANCE and RT1 return null.
    /// </summary>
    public Text GetResultTxt()
    {
        Text s = null;
        switch (gameType)
        {
            case GameUtil.GameType.TC1:
                s = game.GetComponent<Game>().Result;
                break;
            case GameUtil.GameType.GameS2W1:
                s = game.GetComponent<STW1.GameSpin>().Result;
                break;
            case GameUtil.GameType.GameS2W2:
                s = game.GetComponent<STW2.GameSpin>().Result.GetComponent<Text>();
                break;
            case GameUtil.GameType.DOUBLE_CHANCE:
                s = game.GetComponent<GameDC>().Result;
                break;
            case GameUtil.GameType.RT1:
                s = game.GetComponent<GameR>().Result;
                break;
        }
        return s;
    }

    /// <summary>
    /// Swaps the play and win sprites in the joker-style games; other types, or no loaded game, are
    /// left alone.
    /// </summary>
    public void SwitchSpritePlayWin(bool enable)
    {
        if (game != null)
        {
            switch (gameType)
            {
                case GameUtil.GameType.GameJJ1:
                case GameUtil.GameType.GameJJ2:
                case GameUtil.GameType.GameSOLRIVAN:
                    game.GetComponent<GameJoker>().SwitchSpritePlayWin(enable);
                    break;
                case GameUtil.GameType.Game16C:
                    game.GetComponent<GameJoker16C>().SwitchSpritePlayWin(enable);
                    break;
                case GameUtil.GameType.Game52C:
                    game.GetComponent<Game52C>().SwitchSpritePlayWin(enable);
                    break;
            }
        }
    }

    /// <summary>
    /// Sets the text before showing the dialog, so it never appears with the previous message.
    /// </summary>
    public void ShowAlertDialog(string message)
    {
        alertDialog.GetComponent<AlertDialog>().SetText(message);
        alertDialog.SetActive(true);
    }

    /// <summary>
    /// Moves the particle object for section 1, 2 or 3 to the target and plays it. Any other index
    /// does nothing, and objects stay active after playing.
    /// </summary>
    public void PlayWinPS(Transform target, int index)
    {
        switch (index)
        {
            case 1:
                section1WinPS.SetActive(true);
                section1WinPS.transform.position = target.position;
                section1WinPS.GetComponent<ParticleSystem>().Play();
                break;
            case 2:
                section2WinPS.SetActive(true);
                section2WinPS.transform.position = target.position;
                section2WinPS.GetComponent<ParticleSystem>().Play();
                break;
            case 3:
                section3WinPS.SetActive(true);
                section3WinPS.transform.position = target.position;
                section3WinPS.GetComponent<ParticleSystem>().Play();
                break;
        }
    }

    public void UpdateTxtColor(Image text, Color32 color)
    {
        if (text != null)
        {
            // LeanTween fades the image to the colour over 0.3 seconds; a null image is ignored.
            LeanTween.color(text.GetComponent<RectTransform>(), color, 0.3f);
        }
    }

    public void ShowMsgPopUp(string data)
    {
        popUpMsg.SetActive(true);
        popUpMsg.transform.GetChild(0).GetComponent<Text>().text = data;

        // Invoke finds the method by its name string, so renaming hideMsgPopUp without changing
        // this string leaves the popup showing.
        Invoke("hideMsgPopUp", 2f);
    }

    void hideMsgPopUp()
    {
        popUpMsg.SetActive(false);
    }

    public void ShowUpdateDialog()
    {
        updateDialog.SetActive(true);
    }

    /// <summary>
    /// Shows the user name in the header; UpdateInitResponse passes it in upper case.
    /// </summary>
    public void UpdateUserName(string uName)
    {
        header.UpdateUserName(uName);
    }

    public void UpdateBalance(int bal)
    {
        // The balance is shown as plain integer text, for example 1500 becomes "1500".
        header.UpdateBalance(Convert.ToString(bal));
    }

    internal void UpdateRoomID(string roomID)
    {
        // Shows the room id through the loaded game; gc must be bound.
        gc.UpdateRoomID(roomID);
    }

    internal void UpdateTimer(int gameTime)
    {
        // Shows the game timer through the loaded game; this has the same effect as
        // UpdateGameTimer below.
        gc.UpdateGameTimer(gameTime);
    }

    internal void EnableBlocker(bool enable)
    {
        // Turns the loaded game's input blocker on or off.
        gc.EnableBlocker(enable);
    }

    internal void UpdateAdjustPointsResponse(int aPoint)
    {
        gc.UpdateAdjustPointResponse(aPoint);
    }

    internal void UpdateTransferPointsResponse(int tPoint)
    {
        gc.UpdateTransferPointResponse(tPoint);
    }

    /// <summary>
    /// Applies the server's initial game state: the header's name and balance, the password and
    /// close-game buttons, and the local auto-claim flag, before handing everything else to gc.
    /// </summary>
    internal void UpdateInitResponse(
    string uName,
    int balance,
    int inplay,
    string roomID,
    int gameTime,
    string rules,
    float singleBetLimit,
    float doubleBetLimit,
    float tripleBetLimit,
    bool powerSpinMode,
    int powerSpinValue,
    List<SpinHistory> spinHistory,
    bool gameStarted,
    string spinID,
    string drawT,
    bool autoC)
    {
        UpdateBalance(balance);
        // ToUpper uses the current culture, so letter case follows the machine's language
        // settings.
        UpdateUserName(uName.ToUpper());

        // A balance of 0 or less disables the password button. A positive balance does not turn it
        // back on here.
        if (balance <= 0)
        {
            EnablePasswordButton(false);
        }

        // With fewer than 5 seconds left the close-game button is disabled. For example, 3
        // disables it and 5 enables it.
        if (gameTime < 5)
        {
            header.EnableCloseGameBtn(false);
        }
        else
        {
            header.EnableCloseGameBtn(true);
        }

        this.autoClaim = autoC;
        // The float bet limits are truncated to int when passed on, so 99.9 becomes 99.
        gc.UpdateInitResponse(
        balance,
        inplay,
        roomID,
        gameTime,
        rules,
        (int)singleBetLimit,
        (int)doubleBetLimit,
        (int)tripleBetLimit,
        powerSpinMode,
        powerSpinValue,
        spinHistory,
        gameStarted,
        spinID,
        drawT,
        autoC);
    }

    internal void UpdateCurrentTimeResponse(int sec)
    {
        // Passes the server's current second count to the loaded game.
        gc.UpdateCurrentTimeResponse(sec);
    }

    internal void UpdateRoundTwoResponse(int sec, Dictionary<string, int> seatBet)
    {
        // Passes the round-two seconds and the per-seat bets to the loaded game.
        gc.UpdateRoundTwoResponse(sec, seatBet);
    }

    internal void UpdateLuckyResponse(string luckyNumber, bool hasWin, int betA, int winAmount, GameUtil.TotalWinAmount TWA, List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
    {
        // All result data goes straight to the loaded game; this class keeps none of it.
        gc.UpdateLuckyResponse(luckyNumber, hasWin, betA, winAmount, TWA, spinHistory, bal, gID, powerSpinM, powerSpinV);
    }
    public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
    {
        // Hands the network-check reply to the loaded game.
        gc.UpdateCheckNetworkResponse(cmd, obj);
    }

    public void UpdateBettingResponse(ISFSObject dt, int bal, int betInplay)
    {
        // Hands the betting reply to the loaded game with the new balance and in-play amount.
        gc.UpdateBettingResponse(dt, bal, betInplay);
    }

    internal void UpdateDoubleResponse(int bal, int betInplay, ISFSArray seatsChipsDoubeArr)
    {
        // Forwards the doubled seat chips and the updated balance to the loaded game.
        gc.UpdateDoubleResponse(bal, betInplay, seatsChipsDoubeArr);
    }

    public void UpdateClearResponse(int bal, int betInplay)
    {
        // Forwards the balance and in-play amount after a clear.
        gc.UpdateClearResponse(bal, betInplay);
    }

    /// <summary>
    /// Stops the loaded game; calling it with no game bound does nothing.
    /// </summary>
    internal void StopGame()
    {
        if (gc != null)
        {
            gc.StopGame();
        }
    }
    /// <summary>
    /// Clears the loaded game's state; like StopGame, it is skipped when gc is null.
    /// </summary>
    internal void ClearGame()
    {
        if (gc != null)
        {
            gc.ClearGame();
        }
    }

    /// <summary>
    /// Handles a lost server session: the game is cleared and then stopped, the screen returns to
    /// login with the lobby hidden and the banner flagged, and a retry panel and an alert are
    /// shown.
    /// </summary>
    public void UpdateStopResponse()
    {
        ClearGame();
        StopGame();
        lobby.GetComponent<LobbyCS>().showBanner = true;
        EnableHeader(false);
        ResetLoginAndLobby(true, false);
        frontPanel.SetActive(true);
        retryConPanel.SetActive(true);
        alertDialog.GetComponent<AlertDialog>().SetText("Unable to connect server...");
        alertDialog.GetComponent<AlertDialog>().ButtonEnable(true);
        alertDialog.SetActive(true);
        // The game's own stop handling runs last, after the shared screens have been reset.
        if (gc != null)
        {
            gc.UpdateStopResponse();
        }
    }

    public void UpdateBonusResponse(bool powerMode, int powerValue)
    {
        // Passes the power-spin mode and value to the loaded game.
        gc.UpdateBonusResponse(powerMode, powerValue);
    }

    public void UpdateResetResponse(GameUtil.ResetData rData)
    {
        // The close-game button is turned on here, which reverses the short-timer case in
        // UpdateInitResponse.
        header.EnableCloseGameBtn(true);
        gc.UpdateResetResponse(rData);
    }

    public void UpdateHistoryResponse(string cmd, SFSObject obj)
    {
        
    }

    public void UpdateBetSavedResponse(GameHistory tickData, int balance, string ticketID, string nextSpinHis)
    {
        // Passes the saved ticket data, the balance and the ticket id to the loaded game.
        gc.UpdateBetSavedResponse(tickData, balance, ticketID, nextSpinHis);
    }

    public void UpdateClaimTicketResponse(string ticketID, int bal)
    {
        // gc updates first, so the history reloaded by RefreshHistory already reflects the claim.
        gc.UpdateClaimTicketResponse(ticketID, bal);
        RefreshHistory();
    }

    // An open ticket history is loaded again after a claim or cancel: its rows and the claim-all
    // list (GameController.allClaimTickets) then show the tickets' new state.
    void RefreshHistory()
    {
        if (infoPanel.activeSelf)
        {
            infoPanel.GetComponent<InfoPanel>().OnHistoryPressed();
        }
    }

    public void UpdateAutoClaimResponse(bool autoC)
    {
        // The local flag is set before gc is told, so a later AutoClaim starts from the server's
        // value.
        autoClaim = autoC;
        gc.UpdateAutoClaimResponse(autoC);
    }

    internal void UpdateClrMbResponse(ISFSArray undobets, int bal, int betInplay)
    {
    }

    public void UpdateClaimTodayTicketResponse(int bal)
    {
        // As with a single claim, gc is updated first and the open history is then reloaded.
        gc.UpdateClaimTodayTicketResponse(bal);
        RefreshHistory();
    }

    public void UpdateNotClaimedResponse(string cmd, SFSObject obj)
    {
        // Passes the unclaimed-tickets reply to the loaded game.
        gc.UpdateNotClaimedResponse(cmd, obj);
    }

    public void UpdateDeleteResponse(string tid, int balance)
    {
        // A deleted ticket also reloads an open history after gc has processed it.
        gc.UpdateDeleteResponse(tid, balance);
        RefreshHistory();
    }

    public void UpdateRebetResponse(ISFSArray seatsChipsArr, float bal, int betInplay)
    {
    }

    public void UpdateClrSbResponse(float bal, string seatNo, int lastBet, int betInplay)
    {
    }


    public void UpdateBetArrResponse(ISFSArray bets, int betInplay, float bal)
    {
    }

    public void UpdateRandomBetResponse(ISFSArray betsArray, float bal, int betInplay)
    {
    }


    public void UpdatePaySlipResponse(string cmd, SFSObject obj)
    {
    }

    public void UpdateBetResponse(int bal, int betInplay)
    {
        // Bet replies can arrive after the game has been torn down, so gc is checked before
        // forwarding.
        if (gc != null)
        {
            gc.UpdateBetResponse(bal, betInplay);
        }
    }

    public void UpdateBetErrorResponse()
    {
        if (gc != null)
        {
            gc.UpdateBetErrorResponse();
        }
    }

    /// <summary>
    /// Passes the balance to the loaded game when a bet was not saved, if a game is bound.
    /// </summary>
    public void UpdateBetNotSavedResponse(int bal)
    {
        if (gc != null)
        {
            gc.UpdateBetNotSavedResponse(bal);
        }
    }

    public void UpdateStopBettingResponse()
    {
        if (gc != null)
        {
            gc.UpdateStopBettingResponse();
        }

        // The session-keeping request is sent even when no game is bound.
        SFSConnect.Instance.SendNeverExpireSessionRequest();
    }

    internal void SendBetRequest(string betName, Action<Exception> onError)
    {
        // The error callback goes to gc, which decides when to call it.
        gc.SendBetRequest(betName, onError);
    }

    internal void SendClearSingleBetRequest(int lastB, string seat, bool group)
    {
        gc.SendClearSingleBetRequest(lastB, seat, group);
    }

    internal void SendBetArrayRequest(int section, bool row, int tab,string name,Action<Exception> onError)
    {
        // Passes the section, row flag, tab index and name to gc together with the error callback.
        gc.SendBetArrayRequest(section, row, tab,name, onError);
    }

    internal void SendUndoGroupBetRequest(ISFSArray betArray)
    {
        // Passes the bet array to be undone to the loaded game.
        gc.SendUndoGroupBetRequest(betArray);
    }

    internal void UpdateGameTimer(int seconds)
    {
        // Sets the game timer in seconds; it has the same effect as UpdateTimer.
        gc.UpdateGameTimer(seconds);
    }

    internal void SendGroupBetRequest(string seat, string groupName, Action<Exception> onError)
    {
        // Places a group bet for the seat through the loaded game and passes along the error
        // callback.
        gc.SendGroupBetRequest(seat, groupName, onError);
    }

    private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

    [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    static extern int GetWindowThreadProcessId(HandleRef handle, out int processId);
    [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    private static extern bool EnumWindows(EnumWindowsProc callback, IntPtr extraData);

    /// <summary>
    /// Win32 ShowWindow from user32, used by OnMinimizeButtonClick. It needs Windows at run time.
    /// </summary>
    [DllImport("user32.dll")]
    private static extern bool ShowWindow(IntPtr hwnd, int nCmdShow);

    /// <summary>
    /// Returns the active window of the calling thread, used as the handle to minimise.
    /// </summary>
    [DllImport("user32.dll")]
    private static extern IntPtr GetActiveWindow();
}
