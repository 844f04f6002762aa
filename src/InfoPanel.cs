/*
 * Runs an in-game info panel that switches among rules, pay-check, history, report and result
 * tabs, and acts on the tickets listed in the history tab. The history and result tabs build a
 * request string from UIManager.Instance.gameType, fetch it with a WWW request, and parse the JSON
 * reply with LitJson in the loadData or loadResult coroutine. Parsed history goes into
 * GameController.Instance.gameHistory, parsed results into the private resulthistory list, and the
 * Populate methods then rebuild prefab rows under each container's content object. Claim,
 * claim-all, cancel, reprint and details read the ticket id that GHClicked stored in
 * selectedTicket, and claim, claim-all and cancel send SmartFox extension requests. The view
 * buttons are disabled when a request starts, and the coroutines enable them again after either a
 * successful or a failed parse.
 */
using UnityEngine.UI;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using LitJson;
using System.Linq;
using Galnevio;
using GameUtil;

public class InfoPanel : MonoBehaviour
{

    /// <summary>
    /// Set in Start and not cleared in this class, so it stays null until this component's Start
    /// has run.
    /// </summary>
    public static InfoPanel instance;


    /// <summary>
    /// Tab roots shown or hidden together by TabsActivate; betDetailsTab is not part of that call
    /// and is toggled on its own by DetailsPressed and OnInfoPressed.
    /// </summary>
    public GameObject rulesTab;
    public GameObject payCheckTab;
    public GameObject historyTab;
    public GameObject reportTab;
    public GameObject ResultTab;
    public GameObject betDetailsTab;
    ///Calenders

    [Header("Calenders")]
    public CalendarController resultCalendar;
    /// <summary>
    /// The two history calendars supply the from and to date strings for history requests and for
    /// AllClaimTicket; resultCalendar supplies the single day used by the result request.
    /// </summary>
    public CalendarController gameHistory0;
    public CalendarController gameHistory1;
    /// <summary>
    /// Filled by loadResult and rendered by PopulateResultHistory; loadResult clears it at the
    /// start of each load, before the reply is checked.
    /// </summary>
    List<ResultHistory> resulthistory = new List<ResultHistory>();
    [Space]
    public Button resultViewBtn;
    /// <summary>
    /// Disabled as soon as a history request starts and enabled again by loadData on both its error
    /// path and its success path, so a second request cannot be started from the button while one
    /// is pending.
    /// </summary>
    public Button historyViewBtn;
    /// <Prefabs>


    [Header("Prefabs")]
    public GameObject paySlipSlotPrefab;
    /// <summary>
    /// Row templates cloned with Instantiate: pay-slip slots, history rows, result rows and
    /// bet-detail rows.
    /// </summary>
    public GameObject gameHistoryPrefab;
    public GameObject resultPrefab;
    public GameObject BetDetailsItem;


    /// <Contants>

    [Space]
    [Header("Contants")]
    public GameObject singlePaySlipCont;
    /// <summary>
    /// Each container's first child's first child (transform.GetChild(0).GetChild(0)) is the
    /// content object; every Clear and Populate method parents rows to it, resizes it and destroys
    /// its children, so the hierarchy must keep that shape.
    /// </summary>
    public GameObject doublePaySlipCont;
    public GameObject triplePaySlipCont;
    public GameObject resultCont;
    public GameObject gameHistoryCont;
    public GameObject betDetailsConstant;
    /// </Contants>

    /// <Buttons>

    [Space]
    [Header("Buttons")]
    public Button rulesBtn;
    /// <summary>
    /// Tab buttons whose Image sprite is swapped between TabPressedSprite and TabNormalSprite to
    /// mark the active tab; the tab handlers reset every other button to the normal sprite.
    /// </summary>
    public Button historyBtn;
    public Button payBtn;
    public Button ReportBtn;
    public Button ResultBtn;

    //Game history buttons claim, cancel and allclaim
    [Space]
    [Header("Game History Buttons")]
    public Button claimButtonGH;
    /// <summary>
    /// Claim and cancel are switched by GHClicked for the selected row; all-claim and details are
    /// switched by PopulateGameHistory from the loaded list.
    /// </summary>
    public Button cancelButtonGH;
    public Button allClaimButtonGH;
    public Button detailsButtonGH;

    //Result Loading Panel
    [Space]
    [Header("Loading Panels")]
    public GameObject resultLoadingPanel;
    /// <summary>
    /// Shown when a request starts; hidden by the coroutine's error path or by the Populate method
    /// at the end of a successful load.
    /// </summary>
    public GameObject gameHistoryLoadingPanel;

    [Space]
    public Sprite TabPressedSprite;
    public Sprite TabNormalSprite;

    /// </Buttons>


    public string selectedTicket;

    /// <summary>
    /// Raw reply text from the latest load; loadData and loadResult both write it, so it reflects
    /// whichever coroutine ran last.
    /// </summary>
    string data;
    /// <summary>
    /// The two print toggles mirror UIManager.Instance.claimPrint and cancelPrint; OnHistoryPressed
    /// copies the UIManager values into them, and ClaimPrint and CancelPrint copy them back.
    /// </summary>
    public Toggle claimPrintT, cancelPrintT,allHistory;

    /// <summary>
    /// Read by PopulateGameHistory: when true, every history entry gets a row; when false, only the
    /// current spin's uncancelled tickets and unclaimed winners do. The history request methods set
    /// it to true before starting each load.
    /// </summary>
    public bool showAllHistory;
    public int[] tempI;


    /// <Pagination>

    public int totalPages;

    /// <summary>
    /// Pagination state. loadData resets totalCurrentEntry and recomputes totalPages from the
    /// reply; currentOffset is sent as the offset parameter of every history request but is not
    /// assigned in this class.
    /// </summary>
    public int currentpageNumber;

    public int totalCurrentEntry;

    /// <summary>
    /// Appended unchanged to both history request strings, so the offset the server sees is
    /// whatever value other code or the inspector has left here.
    /// </summary>
    public int currentOffset;

    /// </Pagination>


    private long ticketLong;
    /// <summary>
    /// Footer labels written at the end of PopulateGameHistory from the four private totals below.
    /// </summary>
    public Text playTotalT, wonTotalT, endPTotalT, commTotalTxt;
    /// <summary>
    /// Running totals that PopulateGameHistory zeroes and then adds up over the settled,
    /// uncancelled rows it draws.
    /// </summary>
    private int playTotal;
    private int wonTotal;
    private int endPTotal;
    private double commTotal;

    //For JJ Results
    public Sprite[] resultImages;
    /// <summary>
    /// Unity runs this once, before the first frame in which the component is enabled. It publishes
    /// the singleton, keeps the all-history toggle hidden with the flag on, and hides the result
    /// loading panel.
    /// </summary>
    void Start()
    {
        showAllHistory = true;
        // The all-history toggle is hidden here; AllHistory is the only method in this class that
        // reads it back into showAllHistory.
        allHistory.gameObject.SetActive(false);
        instance = this;

        resultLoadingPanel.SetActive(false);
    }

    /// <summary>
    /// Hiding the panel also triggers OnDisable, which resets both history calendars.
    /// </summary>
    public void Init()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Records the clicked row's ticket id and sets the claim and cancel buttons from the matching
    /// history entry. The id must be a numeric string, because each entry's int ticketId is
    /// compared with int.Parse(ticketId). If no entry matches, both buttons keep their previous
    /// state.
    /// </summary>
    internal void GHClicked(string ticketId)
    {
        selectedTicket = ticketId;
        if (!string.IsNullOrEmpty(ticketId))
        {
            GameController gc = GameController.Instance;
            foreach (GameHistory history in gc.gameHistory)
            {
                if (history.ticketId == (int.Parse(ticketId)))
                {
                    // An empty luckyNo means the draw has no result yet, so only cancelling is
                    // allowed; once a result exists both buttons are turned off first.
                    if (history.luckyNo == string.Empty)
                    {
                        claimButtonGH.interactable = false;
                        cancelButtonGH.interactable = true;
                    }
                    else
                    {
                        claimButtonGH.interactable = false;
                        cancelButtonGH.interactable = false;
                    }

                    // This check runs after the luckyNo check, so it overrides it for winners. For
                    // example, luckyNo "5", winChips 40, not claimed and not cancelled: the first
                    // block turns both buttons off and this block then turns claim on.
                    if (history.winChips > 0 && !history.claimed && !history.cancelled)
                    {
                        claimButtonGH.interactable = true;
                        cancelButtonGH.interactable = false;
                    }
                    else if (history.winChips > 0 && history.claimed && !history.cancelled)
                    {
                        claimButtonGH.interactable = false;
                        cancelButtonGH.interactable = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Opens the panel on the rules tab. For GameS2W2 it also plays the button sound; the sprite
    /// changes in that case are repeated by the common code below, so the final sprites are the
    /// same for every game type.
    /// </summary>
    public void OnRulesPressed()
    {
        switch (UIManager.Instance.gameType)
        {
            case GameType.GameS2W2:
                AudioManager.Instance.PlayEffects(Effects.BUTTON_STW);
                rulesBtn.GetComponent<Image>().sprite = TabPressedSprite;
                ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
                break;
        }

        // Re-enabled by every tab handler in this class; no method here disables it.
        ReportBtn.interactable = true;
        rulesBtn.GetComponent<Image>().sprite = TabPressedSprite;
        payBtn.GetComponent<Image>().sprite = TabNormalSprite;
        historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
        gameObject.SetActive(true);
        TabsActivate(true, false, false, false, false);
    }

    /// <summary>
    /// Copies the toggle into UIManager, where it stays for the session; OnCloseInfoDialog writes
    /// it to PlayerPrefs.
    /// </summary>
    public void ClaimPrint()
    {
        UIManager.Instance.claimPrint = claimPrintT.isOn;
    }

    public void CancelPrint()
    {
        UIManager.Instance.cancelPrint = cancelPrintT.isOn;
    }

    /// <summary>
    /// Only changes the flag; rows are not redrawn until the next history load calls
    /// PopulateGameHistory.
    /// </summary>
    public void AllHistory()
    {
        showAllHistory = allHistory.isOn;
    }

    /// <summary>
    /// Opens the pay-check tab and rebuilds the three pay-slip sections from the bets currently
    /// held in UIManager.Instance.seatBetDict.
    /// </summary>
    public void OnPayCheckPressed()
    {
        ReportBtn.interactable = true;
        payBtn.GetComponent<Image>().sprite = TabPressedSprite;
        rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
        historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
        gameObject.SetActive(true);
        TabsActivate(false, true, false, false, false);
        PreparePayslip();
    }



    /// <summary>
    /// Returns the reply body once the request has finished. Both coroutines call it only after
    /// their isDone loop, so the "not loaded" text is never returned to them; if it were,
    /// JsonMapper would fail on it and the error branch would run.
    /// </summary>
    string jsonData(WWW url)
    {
        if (url.isDone)
            return url.text;
        else
            return "not loaded";
    }

    /// <summary>
    /// Polls the request once per frame until it finishes, then replaces
    /// GameController.Instance.gameHistory with the parsed page and redraws the history rows. Each
    /// entry must carry every field read below with the expected JSON type, because the LitJson
    /// explicit casts do not fall back to a default.
    /// </summary>
    IEnumerator loadData(WWW url)
    {
        Debug.Log(url.url);

        while (!url.isDone)
            yield return null;


        // A reply that cannot be parsed makes JsonMapper throw JsonException; catching it leaves
        // dataJson null, so the guard below handles bad text and unusable replies the same way.
        data = jsonData(url);
        JsonData dataJson = null;
        try
        {
            dataJson = JsonMapper.ToObject(data);
        }
        catch (JsonException) { }

        //a failed request or an error answer leaves the history as it was
        if (dataJson == null || !dataJson.IsObject || !dataJson.ContainsKey("data"))
        {
            // On the error path the list and rows stay as they were, so the loading panel and the
            // button have to be reset here; PopulateGameHistory, which normally hides the panel,
            // is not reached.
            gameHistoryLoadingPanel.SetActive(false);
            historyViewBtn.interactable = true;
            yield break;
        }

        //clear game history before adding the loaded data
        GameController.Instance.gameHistory.Clear();
        // The clear happens only after the reply has passed the guard, so a failed load never
        // empties the list.
        totalCurrentEntry = 0;

        // The "data" array holds the entries for this page; "totalCount" counts all matching
        // entries, not only the ones on this page.
        JsonData jdataInner = dataJson["data"];

        // Counts pages of 200 entries. For example, 450 gives 200 and 200 taken off in the loop,
        // then 50 left adds a page, so 3 pages; 400 gives 2 pages, because the loop only subtracts
        // while more than 200 remain and the last 200 count as one page; 0 gives 0 pages.
        int totalEntrys = (int)dataJson["totalCount"];
        totalPages = 0;

        while (totalEntrys > 200)
        {
            totalPages += 1;
            totalEntrys = totalEntrys - 200;
        }
        if (totalEntrys > 0)
        {
            totalPages += 1;
        }

        // Builds one GameHistory per entry. The JSON stokezPoints value becomes the commission
        // figure that PopulateGameHistory adds to commTotal.
        for (int i = 0; i < jdataInner.Count; i++)
        {
            int tId = (int)jdataInner[i]["ticketId"];
            int playedChips = (int)jdataInner[i]["playedChips"];
            int winChips = (int)jdataInner[i]["winChips"];
            bool claimed = (bool)jdataInner[i]["claimed"];
            int gameIdd = (int)jdataInner[i]["gameId"];
            double comm = (double)jdataInner[i]["stokezPoints"];

            string luckyNo = (string)jdataInner[i]["luckyNo"];
            int bonusSpinVal = (int)jdataInner[i]["bonusSpinVal"];
            string drawTime = (string)jdataInner[i]["spinTime"];
            string ticketTime = (string)jdataInner[i]["ticketTime"];
            bool canceled = (bool)jdataInner[i]["cancelled"];
            bool hasBonus = (bool)jdataInner[i]["bonusSpin"];

            // Per-ticket bet lists, split by the length of the seat string.
            List<Bets> single = new List<Bets>();
            List<Bets> dule = new List<Bets>();
            List<Bets> tipuru = new List<Bets>();

            string gameID = gameIdd.ToString();

            //bet loop
            for (int j = 0; j < jdataInner[i]["bets"].Count; j++)
            {

                // Each bet goes into the list whose length constant matches its seatNo length; a
                // seat of any other length is read but added to no list, so it never reaches the
                // history entry.
                string seatNo = (string)jdataInner[i]["bets"][j]["seatNo"];
                int chips = (int)jdataInner[i]["bets"][j]["chips"];
                double prize = (double)jdataInner[i]["bets"][j]["prize"];

                Bets bet = new Bets(seatNo, chips, prize);
                if (seatNo.Length == Constants.SINGLE_DIGITS)
                {
                    single.Add(bet);
                }
                else if (seatNo.Length == Constants.TWO_DIGITS)
                {
                    dule.Add(bet);
                }
                else if (seatNo.Length == Constants.THREE_DIGITS)
                {
                    tipuru.Add(bet);
                }
            }
            // DC_AB1 orders seats by string comparison, so "10" comes before "9"; every other game
            // type uses the numeric bubble sort, which puts 9 before 10 but requires each seatNo
            // to parse as an Int32.
            switch(UIManager.Instance.gameType)
            {
                case GameType.DC_AB1:
                    single.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));
                    dule.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));
                    tipuru.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));
                    break;
                default:
                    sort(single);
                    sort(dule);
                    sort(tipuru);
                    break;
            }
            
           

            //group bet for JJ and 16C
            List<GroupBets> GroupB = new List<GroupBets>();

            // Group bets keep the server's order and are not sorted; DetailsPressed later turns
            // their seat text into labels for the JJ-family and RT1 games.
            for (int j = 0; j < jdataInner[i]["groupBets"].Count; j++)
            {
                string group = (string)jdataInner[i]["groupBets"][j]["group"];
                string seatNo = (string)jdataInner[i]["groupBets"][j]["seatNo"];
                int chips = (int)jdataInner[i]["groupBets"][j]["chips"];
                double prize = (double)jdataInner[i]["groupBets"][j]["prize"];

                GroupB.Add(new GroupBets(group,seatNo, chips, prize));
            }


            // The int gameId is stored as a string, which is what PopulateGameHistory and the
            // claim and delete checks compare against GameController.spinID.
            GameController.Instance.gameHistory.Add(new GameHistory(gameID, playedChips, winChips, claimed, tId, single, dule, tipuru, luckyNo, bonusSpinVal, drawTime, ticketTime, canceled, comm, GroupB, hasBonus));
        }

        // Rebuilds the rows from the list just filled; PopulateGameHistory also hides the loading
        // panel, so the success path does not hide it here.
        PrepareGameHistory();

        historyViewBtn.interactable = true;

    }


    /// <summary>
    /// Inserts a two-letter game tag in the middle of a game id. For example, "123456" has
    /// halfLength 3 and becomes "123TC456"; an odd length puts the extra character in the second
    /// half, so "12345" becomes "12TC345". PopulateGameHistory calls it only for TC1, HR1 and
    /// DC_AB1, and HR1 and DC_AB1 fall into the default case, so all three get the TC tag.
    /// </summary>
    string addGameIDSeperator(string gID)
    {

        string labeledId = gID;

        switch (UIManager.Instance.gameType)
        {
            // TC1 shares its block with default, so any game type without a case of its own is
            // tagged the same way as TC1.
            case GameType.TC1:
            default:
                {
                    int halfLength = labeledId.Length / 2;
                    string firstHalf = labeledId.Substring(0, halfLength);
                    string secondHalf = labeledId.Substring(halfLength, labeledId.Length - halfLength);
                    labeledId = firstHalf + "TC" + secondHalf;
                    break;
                }
            case GameType.GameS2W1:
            case GameType.GameS2W2:
            {
                int halfLength = labeledId.Length / 2;
                string firstHalf = labeledId.Substring(0, halfLength);
                string secondHalf = labeledId.Substring(halfLength, labeledId.Length - halfLength);
                labeledId = firstHalf + "SW" + secondHalf;
                break;
            }
            case GameType.DOUBLE_CHANCE:
                {
                    int halfLength = labeledId.Length / 2;
                    string firstHalf = labeledId.Substring(0, halfLength);
                    string secondHalf = labeledId.Substring(halfLength, labeledId.Length - halfLength);
                    labeledId = firstHalf + "DC" + secondHalf;
                    break;
                }
            case GameType.GameJJ1:
            case GameType.GameJJ2:
            case GameType.GameSOLRIVAN:
                {
                    int halfLength = labeledId.Length / 2;
                    string firstHalf = labeledId.Substring(0, halfLength);
                    string secondHalf = labeledId.Substring(halfLength, labeledId.Length - halfLength);
                    labeledId = firstHalf + "JJ" + secondHalf;
                    break;
                }
            case GameType.Game16C:
                {
                    int halfLength = labeledId.Length / 2;
                    string firstHalf = labeledId.Substring(0, halfLength);
                    string secondHalf = labeledId.Substring(halfLength, labeledId.Length - halfLength);
                    labeledId = firstHalf + "SC" + secondHalf;
                    break;
                }
            case GameType.RT1:
                {
                    int halfLength = labeledId.Length / 2;
                    string firstHalf = labeledId.Substring(0, halfLength);
                    string secondHalf = labeledId.Substring(halfLength, labeledId.Length - halfLength);
                    labeledId = firstHalf + "RT" + secondHalf;
                    break;
                }
        }


        return labeledId;


    }


    /// <summary>
    /// Bubble-sorts the list in place by the numeric value of seatNo and returns the same list
    /// object. Every seatNo must parse as an Int32. For example, seats "7","3","5": the first pass
    /// swaps 7 and 3, then 7 and 5, giving "3","5","7"; later passes make no swaps. Each pass i
    /// leaves the last i items fixed, and the final pass, with i equal to Count, does nothing.
    /// </summary>
    public List<Bets> sort(List<Bets> bets)
    {
        for (int i = 1; i <= bets.Count; i++)
        {
            for (int j = 0; j < bets.Count - i; j++)
            {
                if (System.Int32.Parse(bets[j].seatNo) > System.Int32.Parse(bets[j + 1].seatNo))
                {
                    Bets temp = bets[j];
                    bets[j] = bets[j + 1];
                    bets[j + 1] = temp;
                }
            }
        }

        return bets;


    }




    /// <summary>
    /// The same in-place bubble sort over plain ints, returning the array it was given; equal
    /// values are never swapped.
    /// </summary>
    public int[] bubblesort(int[] values)
    {
        for (int i = 1; i <= values.Length; i++)
        {
            for (int j = 0; j < values.Length - i; j++)
            {
                if (values[j] > values[j + 1])
                {
                    int temp = values[j];
                    values[j] = values[j + 1];
                    values[j + 1] = temp;
                }
            }
        }

        return values;


    }
    #region GameHistory

    /// <summary>
    /// Opens the history tab and requests one page of ticket history. Without useDate, both ends of
    /// the range are the start of the current local day, written as whole milliseconds since
    /// 1970-01-01; with useDate, the two calendars' date strings are used, and today is used for
    /// either one that is empty.
    /// </summary>
    public void OnHistoryPressed(bool useDate = false)
    {
        // Reset runs before any calendar date is read, so a useDate call sends whatever date the
        // calendars hold after their Reset.
        gameHistory0.Reset();
        gameHistory1.Reset();
        
        ///Disable view btn to not make user spam the view button
        /// it will be enable after its complete the loadData coroutine
		historyViewBtn.interactable = false;
		gameObject.SetActive (true);
        // Unity's bool conversion for objects is false when the reference is unassigned or
        // destroyed, so this check skips the button in those cases.
        if (ReportBtn)
        {
            ReportBtn.interactable = true;
        }


        // The span is measured from the local calendar date with no time-zone conversion; for
        // example, a date one day after 1970-01-01 gives 86400000. Formatting with "####" writes
        // the whole number of milliseconds with no separators.
        DateTime intialDate = new DateTime(1970, 1, 1);
        DateTime fromDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        TimeSpan span = fromDate - intialDate;



        // Loads the print toggles from UIManager so they show the session's saved choice every
        // time the tab opens.
        if (UIManager.Instance.claimPrint)
        {
            claimPrintT.isOn = true;
        }
        else
        {
            claimPrintT.isOn = false;
        }

        if (UIManager.Instance.cancelPrint)
        {
            cancelPrintT.isOn = true;
        }
        else
        {
            cancelPrintT.isOn = false;
        }


        string fromDateMs = span.TotalMilliseconds.ToString("####");
        string toDateMs = span.TotalMilliseconds.ToString("####");

        // The calendars' date strings are sent as they are, so they must already be in the same
        // millisecond form the server expects.
        if (useDate)
        {
            fromDateMs = gameHistory0.date;
            toDateMs = gameHistory1.date;
        }

        // The empty-string fallbacks apply only when useDate put a calendar value in; the default
        // value is never empty.
        if (fromDateMs == string.Empty)
        {
            fromDateMs = span.TotalMilliseconds.ToString("####");
        }

        if (toDateMs == string.Empty)
        {
            toDateMs = span.TotalMilliseconds.ToString("####");
        }

        Debug.Log(fromDateMs + " " + toDateMs);


        //Activate loading panel
        gameHistoryLoadingPanel.SetActive(true);



        //time parameter in the url is today's date in milliseconds. It is just a time parameter to defeat a caching mechanism for url calls.
        string time = span.TotalMilliseconds.ToString("####");
        // Only the game code in the query changes between cases. GameS2W1 and GameS2W2 share a
        // code, and any type without a case uses the TC1 code. The request always includes
        // username, fromDate, toDate, time and offset.
        string DATA_URL;

        switch (UIManager.Instance.gameType)
        {
            case GameType.GameS2W1:
                DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=STW1" + "&fromDate=" + fromDateMs + "&toDate=" + toDateMs + "&time=" + time + "&offset=" + currentOffset;
                break;
            case GameType.GameS2W2:
                DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=STW1" + "&fromDate=" + fromDateMs + "&toDate=" + toDateMs + "&time=" + time + "&offset=" + currentOffset;
                break;
            case GameType.DOUBLE_CHANCE:
                DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=DC1" + "&fromDate=" + fromDateMs + "&toDate=" + toDateMs + "&time=" + time + "&offset=" + currentOffset;
                break;
            case GameType.GameJJ1:
                DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=JJ1" + "&fromDate=" + fromDateMs + "&toDate=" + toDateMs + "&time=" + time + "&offset=" + currentOffset;
                break;
            case GameType.GameJJ2:
                DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=JJ2" + "&fromDate=" + fromDateMs + "&toDate=" + toDateMs + "&time=" + time + "&offset=" + currentOffset;
                break;
            case GameType.GameSOLRIVAN:
                DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=SOLRIVAN" + "&fromDate=" + fromDateMs + "&toDate=" + toDateMs + "&time=" + time + "&offset=" + currentOffset;
                break;
            case GameType.Game16C:
                DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=SC1" + "&fromDate=" + fromDateMs + "&toDate=" + toDateMs + "&time=" + time + "&offset=" + currentOffset;
                break;
            case GameType.RT1:
                DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=RT1" + "&fromDate=" + fromDateMs + "&toDate=" + toDateMs + "&time=" + time + "&offset=" + currentOffset;
                break;
            case GameType.ABC1:
                DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=ABC1" + "&fromDate=" + fromDateMs + "&toDate=" + toDateMs + "&time=" + time + "&offset=" + currentOffset;
                break;
            case GameType.TFC1:
                DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=TFC1" + "&fromDate=" + fromDateMs + "&toDate=" + toDateMs + "&time=" + time + "&offset=" + currentOffset;
                break;
            case GameType.HR1:
                DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=HR1" + "&fromDate=" + fromDateMs + "&toDate=" + toDateMs + "&time=" + time + "&offset=" + currentOffset;
                break;
            case GameType.DC_AB1:
                DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=AB1" + "&fromDate=" + fromDateMs + "&toDate=" + toDateMs + "&time=" + time + "&offset=" + currentOffset;


                break;
            default:
                DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=TC1" + "&fromDate=" + fromDateMs + "&toDate=" + toDateMs + "&time=" + time + "&offset=" + currentOffset;
                break;
        }
        // Set before the request finishes, so the rows drawn when the coroutine completes show
        // every entry unless the toggle changes the flag in between.
        showAllHistory = true;


        // The host part of the request string is replaced with GameController.ServerHost; WWW
        // starts the request when it is constructed, and loadData waits on it.
        WWW www = new WWW(DATA_URL.Replace("203.0.113.10", GameController.ServerHost));
        StartCoroutine(loadData(www));





        // Marks the history tab as active; OnInfoPressed relies on these lines to finish in the
        // history tab for every game type.
        historyBtn.GetComponent<Image>().sprite = TabPressedSprite;
        payBtn.GetComponent<Image>().sprite = TabNormalSprite;
        rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
        TabsActivate(false, false, true, false, false);
    }
    #endregion


    #region ResultHistory

    /// <summary>
    /// Handles the view buttons. With history true it repeats the history request for the two
    /// calendar dates; with false it requests the result list for the single day chosen in
    /// resultCalendar.
    /// </summary>
    public void viewResultPressed(bool history)
    {
        if (history)
        {
            historyViewBtn.interactable = false;
            gameHistoryLoadingPanel.SetActive(true);

            // Child 0 of each calendar is hidden so its picker closes once the view is requested.
            gameHistory0.transform.GetChild(0).gameObject.SetActive(false);
            gameHistory1.transform.GetChild(0).gameObject.SetActive(false);

            // Unlike OnHistoryPressed, these dates have no fallback, so an empty calendar date is
            // sent as an empty parameter.
            string historyDate0 = gameHistory0.date;
            string historyDate1 = gameHistory1.date;

            string DATA_URL;

            //time parameter in the url is today's date in milliseconds. It is just a time parameter to defeat a caching mechanism for url calls.
            DateTime intialDate = new DateTime(1970, 1, 1);
            DateTime fromDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            TimeSpan span = fromDate - intialDate;
            string time = span.TotalMilliseconds.ToString("####");
            // Game-code selection matches OnHistoryPressed, including the shared S2W code and the
            // TC1 default; only the dates differ.
            switch (UIManager.Instance.gameType)
            {
                default:
                    DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=TC1" + "&fromDate=" + historyDate0 + "&toDate=" + historyDate1 + "&time=" + time + "&offset=" + currentOffset;
                    break;
                case GameType.GameS2W1:
                    DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=STW1" + "&fromDate=" + historyDate0 + "&toDate=" + historyDate1 + "&time=" + time + "&offset=" + currentOffset;
                    break;
                case GameType.GameS2W2:
                    DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=STW1" + "&fromDate=" + historyDate0 + "&toDate=" + historyDate1 + "&time=" + time + "&offset=" + currentOffset;
                    break;
                case GameType.DOUBLE_CHANCE:
                    DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=DC1" + "&fromDate=" + historyDate0 + "&toDate=" + historyDate1 + "&time=" + time + "&offset=" + currentOffset;
                    break;
                case GameType.GameJJ1:
                    DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=JJ1" + "&fromDate=" + historyDate0 + "&toDate=" + historyDate1 + "&time=" + time + "&offset=" + currentOffset;
                    break;
                case GameType.GameJJ2:
                    DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=JJ2" + "&fromDate=" + historyDate0 + "&toDate=" + historyDate1 + "&time=" + time + "&offset=" + currentOffset;
                    break;
                case GameType.GameSOLRIVAN:
                    DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=SOLRIVAN" + "&fromDate=" + historyDate0 + "&toDate=" + historyDate1 + "&time=" + time + "&offset=" + currentOffset;
                    break;
                case GameType.Game16C:
                    DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=SC1" + "&fromDate=" + historyDate0 + "&toDate=" + historyDate1 + "&time=" + time + "&offset=" + currentOffset;
                    break;
                case GameType.RT1:
                    DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=RT1" + "&fromDate=" + historyDate0 + "&toDate=" + historyDate1 + "&time=" + time + "&offset=" + currentOffset;
                    break;
                case GameType.ABC1:
                    DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=ABC1" + "&fromDate=" + historyDate0 + "&toDate=" + historyDate1 + "&time=" + time + "&offset=" + currentOffset;
                    break;
                case GameType.TFC1:
                    DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=TFC1" + "&fromDate=" + historyDate0 + "&toDate=" + historyDate1 + "&time=" + time + "&offset=" + currentOffset;
                    break;
                case GameType.HR1:
                    DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=HR1" + "&fromDate=" + historyDate0 + "&toDate=" + historyDate1 + "&time=" + time + "&offset=" + currentOffset;
                    break;
                case GameType.DC_AB1:
                    DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=AB1" + "&fromDate=" + historyDate0 + "&toDate=" + historyDate1 + "&time=" + time + "&offset=" + currentOffset;
                    break;
            }
            // Same flag reset as in OnHistoryPressed, so the reloaded page shows every entry.
            showAllHistory = true;
            WWW www = new WWW(DATA_URL.Replace("203.0.113.10", GameController.ServerHost));
            StartCoroutine(loadData(www));
        }
        else
        {
            ///Disable view btn to not make user spam the view button
            /// it will be enable after its complete the loadData coroutine
            resultViewBtn.interactable = false;

            // The result loading panel is hidden by PopulateResultHistory on success or by
            // loadResult's error branch.
            resultLoadingPanel.SetActive(true);
            // The same day is sent as both fromDate and toDate, so the result list always covers a
            // single day.
            string resultDate = resultCalendar.date;
            resultCalendar.transform.GetChild(0).gameObject.SetActive(false);

            //time parameter in the url is today's date in milliseconds. It is just a time parameter to defeat a caching mechanism for url calls.
            DateTime intialDate = new DateTime(1970, 1, 1);
            DateTime fromDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            TimeSpan span = fromDate - intialDate;

            string time = span.TotalMilliseconds.ToString("####");

            string DATA_URL;
            // Results use the listTodayGames endpoint and send no offset, so result loading has no
            // paging.
            switch (UIManager.Instance.gameType)
            {
                default:
                    DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=TC1" + "&fromDate=" + resultDate + "&toDate=" + resultDate + "&time=" + time;
                    break;
                case GameType.GameS2W1:
                    DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=STW1" + "&fromDate=" + resultDate + "&toDate=" + resultDate + "&time=" + time;
                    break;
                case GameType.GameS2W2:
                    DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=STW1" + "&fromDate=" + resultDate + "&toDate=" + resultDate + "&time=" + time;
                    break;
                case GameType.DOUBLE_CHANCE:
                    DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=DC1" + "&fromDate=" + resultDate + "&toDate=" + resultDate + "&time=" + time;
                    break;
                case GameType.GameJJ1:
                    DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=JJ1" + "&fromDate=" + resultDate + "&toDate=" + resultDate + "&time=" + time;
                    break;
                case GameType.GameJJ2:
                    DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=JJ2" + "&fromDate=" + resultDate + "&toDate=" + resultDate + "&time=" + time;
                    break;
                case GameType.GameSOLRIVAN:
                    DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=SOLRIVAN" + "&fromDate=" + resultDate + "&toDate=" + resultDate + "&time=" + time;
                    break;
                case GameType.RT1:
                    DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=RT1" + "&fromDate=" + resultDate + "&toDate=" + resultDate + "&time=" + time;
                    break;
                case GameType.Game16C:
                    DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=SC1" + "&fromDate=" + resultDate + "&toDate=" + resultDate + "&time=" + time;
                    break;
                case GameType.ABC1:
                    DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=ABC1" + "&fromDate=" + resultDate + "&toDate=" + resultDate + "&time=" + time;
                    break;
                case GameType.TFC1:
                    DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=TFC1" + "&fromDate=" + resultDate + "&toDate=" + resultDate + "&time=" + time;
                    break;
                case GameType.HR1:
                    DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=HR1" + "&fromDate=" + resultDate + "&toDate=" + resultDate + "&time=" + time;
                    break;
                case GameType.DC_AB1:
                    DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=AB1" + "&fromDate=" + resultDate + "&toDate=" + resultDate + "&time=" + time;
                    break;
            }


            // The host is swapped as for history; loadResult parses the reply and redraws the
            // result rows.
            WWW www = new WWW(DATA_URL.Replace("203.0.113.10", GameController.ServerHost));
            StartCoroutine(loadResult(www));
        }

    }
    #endregion

    /// <summary>
    /// Waits for the request, then expects a JSON array of results, each with spinTime, luckyNo and
    /// bonusSpinVal, and rebuilds the result rows from it.
    /// </summary>
    IEnumerator loadResult(WWW url)
    {
        while (!url.isDone)
            yield return null;

        Debug.Log(url.url);
        // The list is emptied before the reply is checked, but rows are only redrawn on success,
        // so after a failure the screen keeps the old rows while the list is empty.
        resulthistory.Clear();
        data = jsonData(url);
        JsonData dataJson = null;
        try
        {
            dataJson = JsonMapper.ToObject(data);
        }
        catch (JsonException) { }

        //a failed request or an error answer leaves the results shown as they were
        if (dataJson == null || !dataJson.IsArray)
        {
            resultLoadingPanel.SetActive(false);
            resultViewBtn.interactable = true;
            yield break;
        }
        // Each entry is turned into time, result and a bonus label for its row.
        for (int i = 0; i < dataJson.Count; i++)
        {
            string drawTime = (string)dataJson[i]["spinTime"];
            string luckyNo = (string)dataJson[i]["luckyNo"];
            int bonusSpinVal = (int)dataJson[i]["bonusSpinVal"];
            string powerSpin;

            // A bonus value of 1 is labelled "N"; any other value becomes the number followed by
            // X, so 3 gives "3X". A value of 0 would give "0X".
            if (bonusSpinVal == 1)
                powerSpin = "N";
            else
                powerSpin = bonusSpinVal + "X";
            resulthistory.Add(new ResultHistory(drawTime, luckyNo, powerSpin));

        }

        // Redraws the rows and hides the loading panel; the view button is enabled again only
        // after that has finished.
        PrepareResultHistory();

        resultViewBtn.interactable = true;

    }



    /// <summary>
    /// Opens the result tab and loads today's results with no date parameters. The calendar is
    /// reset first, so a later viewResultPressed(false) starts from the reset calendar's date.
    /// </summary>
    public void OnResultPressed()
    {
        resultCalendar.Reset();

        
        resultViewBtn.interactable = false;
        ReportBtn.interactable = true;

        resultLoadingPanel.SetActive(true);
        // The result tab is shown before the reply arrives, so the loading panel covers it until
        // loadResult completes.
        TabsActivate(false, false, false, false, true);
        string DATA_URL;
        DateTime intialDate = new DateTime(1970, 1, 1);
        DateTime fromDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        TimeSpan span = fromDate - intialDate;
        string time = span.TotalMilliseconds.ToString("####");
        switch (UIManager.Instance.gameType)
        {
            default:
                DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=TC1" + "&time=" + time;
                break;
            case GameType.GameS2W1:
                DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=STW1" + "&time=" + time;
                break;
            case GameType.GameS2W2:
                DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=STW1" + "&time=" + time;
                break;
            case GameType.DOUBLE_CHANCE:
                DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=DC1" + "&time=" + time;
                break;
            case GameType.GameJJ1:
                DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=JJ1" + "&time=" + time;
                break;
            case GameType.GameJJ2:
                DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=JJ2" + "&time=" + time;
                break;
            case GameType.GameSOLRIVAN:
                DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=SOLRIVAN" + "&time=" + time;
                break;
            case GameType.RT1:
                DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=RT1" + "&time=" + time;
                break;
            case GameType.Game16C:
                DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=SC1" + "&time=" + time;
                break;
            case GameType.ABC1:
                DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=ABC1" + "&time=" + time;
                break;
            case GameType.TFC1:
                DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=TFC1" + "&time=" + time;
                break;
            case GameType.HR1:
                DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=HR1" + "&time=" + time;
                break;
            case GameType.DC_AB1:
                DATA_URL = "http://203.0.113.10:9097/gamehub/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=AB1" + "&time=" + time;
                break;
        }
        // The host is swapped as in the other requests before the coroutine takes over.
        WWW www = new WWW(DATA_URL.Replace("203.0.113.10", GameController.ServerHost));
        StartCoroutine(loadResult(www));




        // Marks the result tab as active.
        payBtn.GetComponent<Image>().sprite = TabNormalSprite;
        rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
        historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = TabPressedSprite;
        ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;

    }


    /// <summary>
    /// Sends a claim request for the selected ticket if it is a settled, uncancelled winner that
    /// has not been claimed, and otherwise shows a status message explaining why not. The local
    /// history entry is not changed here.
    /// </summary>
    public void ClaimTicket()
    {
        if (!string.IsNullOrEmpty(selectedTicket))
        {
            GameController gc = GameController.Instance;
            foreach (GameHistory history in gc.gameHistory)
            {
                if (history.ticketId == (int.Parse(selectedTicket)))
                {
                    // Tickets on the current spin (gameId equal to spinID) cannot be claimed,
                    // whatever their win state.
                    if (history.gameId != gc.spinID)
                    {
                        if (history.winChips > 0 && !history.claimed && !history.cancelled)
                        {
                            // The ticket id goes out as a long under "ticket_id", with
                            // "claim_ticket" as the command, through the PRINTER_CLAIM_TICKET
                            // extension.
                            SFSObject claimSFS = new SFSObject();
                            claimSFS.PutUtfString("cmd", "claim_ticket");
                            claimSFS.PutLong("ticket_id", history.ticketId);
                            SFSConnect.Instance.SendExtensionRequest("PRINTER_CLAIM_TICKET", claimSFS);
                        }
                        else if (history.luckyNo == string.Empty)
                        {
                            // A ticket with no result yet gets NO_RESULT; any other case that is
                            // not claimable, such as a zero win, an already claimed ticket or a
                            // cancelled one, gets INVALID_CLAIM.
                            UIManager.Instance.UpdateStatusMsg(Constants.NO_RESULT);
                        }
                        else
                            UIManager.Instance.UpdateStatusMsg(Constants.INVALID_CLAIM);
                    }
                    else
                    {
                        UIManager.Instance.UpdateStatusMsg(Constants.LAST_SPIN_CANT_CLAIM);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Collects the ids of every claimable ticket into GameController.allClaimTickets and sends one
    /// claim-all request for the calendar date range. The request carries only the command and the
    /// two dates, not the id list.
    /// </summary>
    public void AllClaimTicket()
    {
        GameController gc = GameController.Instance;
        gc.allClaimTickets.Clear();
        foreach (GameHistory history in gc.gameHistory)
        {
            if (history.winChips > 0 && !history.claimed && !history.cancelled)
            {
                gc.allClaimTickets.Add(history.ticketId);
            }
        }
        Debug.Log(gc.allClaimTickets.Count + " all claim length");

        long fromDate, toDate;

        // long.Parse needs both calendars to hold numeric millisecond strings; an empty or
        // non-numeric date throws here, before any request is sent.
        fromDate = long.Parse(gameHistory0.date);
        toDate = long.Parse(gameHistory1.date);

        Debug.Log(fromDate + " " + toDate);

        //Data passing for claiming all tickets
        SFSObject allClaimSFS = new SFSObject();
        // Dates go out as longs under from_date and to_date through the
        // PRINTER_CLAIM_TODAY_TICKETS extension.
        allClaimSFS.PutUtfString("cmd", "claim_today_tickets");
        allClaimSFS.PutLong("from_date", fromDate);
        allClaimSFS.PutLong("to_date", toDate);
        SFSConnect.Instance.SendExtensionRequest("PRINTER_CLAIM_TODAY_TICKETS", allClaimSFS);
    }

    /// <summary>
    /// Reprints the selected ticket when printing is enabled in UIManager. It prints once for each
    /// history entry with that ticket id, passing REPRINT and 0 to the print job.
    /// </summary>
    public void PrintTicket()
    {
        if (!string.IsNullOrEmpty(selectedTicket))
        {

            if (UIManager.Instance.Print)
            {
                if (GameController.Instance.gameHistory.Count > 0)
                {
                    foreach (GameHistory history in GameController.Instance.gameHistory)
                    {
                        if (history.ticketId == (int.Parse(selectedTicket)))
                        {
                            UIManager.Instance.printJob.CreateData(history, PrinterComponents.PrintType.REPRINT, 0);
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Maps current onto the range from min to max: 5 between 0 and 10 gives 0.5, and values
    /// outside the range give results below 0 or above 1. When min equals max the float division
    /// gives NaN for current equal to min and an infinity otherwise.
    /// </summary>
    public static float Normalize(float current, float min, float max)
    {
        return (((current - min) / (max - min)));
    }

    /// <summary>
    /// Requests deletion of the selected ticket, but only if it belongs to the current spin (gameId
    /// equal to spinID). A ticket from an earlier game shows TICKET_CANCEL_FAILED, and the method
    /// returns without sending.
    /// </summary>
    public void DeleteTicket()
    {
        if (!string.IsNullOrEmpty(selectedTicket))
        {
            SFSObject data = new SFSObject();
            foreach (GameHistory history in GameController.Instance.gameHistory)
            {
                if (history.ticketId == (int.Parse(selectedTicket)))
                {
                    if (history.gameId == GameController.Instance.spinID)
                    {
                        // The matching ticket id is stored in the ticketLong field, and the
                        // request below reads it from there.
                        long.TryParse(history.ticketId.ToString(), out ticketLong);
                    }
                    else
                    {
                        UIManager.Instance.UpdateStatusMsg(Constants.TICKET_CANCEL_FAILED);
                        return;
                    }
                }
            }
            // The request sends "ticket_id" and the "delete" command through the PRINTER_DELETE
            // extension.
            data.PutLong("ticket_id", ticketLong);
            data.PutUtfString("cmd", "delete");

            SFSConnect.Instance.SendExtensionRequest("PRINTER_DELETE", data);
        }
    }

    #region OnInfoPressed

    /// <summary>
    /// Entry point that opens the panel. Every branch ends by calling OnHistoryPressed, which marks
    /// the history button and shows the history tab, so the panel always finishes on the history
    /// tab even in branches that first show the result tab or mark the pay button.
    /// </summary>
    public void OnInfoPressed()
    {
        //Activates Information Panel on Press and Populates data
        allHistory.isOn = false;
        ReportBtn.interactable = true;
        switch (UIManager.Instance.gameType)
        {
            case GameType.TC1:
            default:
                payBtn.GetComponent<Image>().sprite = TabPressedSprite;
                rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
                // Only the default branch clears the game's info text, and only when UIManager has
                // a game object.
                if (UIManager.Instance.game != null)
                {
                    UIManager.Instance.game.GetComponent<Game>().infoTextMsg.text = string.Empty;
                }
                gameObject.SetActive(true);
                TabsActivate(false, false, true, false, false);
                betDetailsTab.SetActive(false);
                OnHistoryPressed();
                break;

            case GameType.GameJJ1:
            case GameType.GameJJ2:
            case GameType.GameSOLRIVAN:
            case GameType.DOUBLE_CHANCE:
            case GameType.GameS2W1:
            case GameType.GameS2W2:
                rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = TabPressedSprite;
                ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
                showAllHistory = true;

                gameObject.SetActive(true);
                TabsActivate(false, false, true, false, false);
                betDetailsTab.SetActive(false);
                OnHistoryPressed();
                break;

            case GameType.Game16C:
            case GameType.RT1:
                rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
                gameObject.SetActive(true);
                TabsActivate(false, false, false, false, true);
                betDetailsTab.SetActive(false);
                showAllHistory = true;
                OnHistoryPressed();
                break;

            case GameType.ABC1:
                rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
                gameObject.SetActive(true);

                TabsActivate(false, false, false, false, true);
                betDetailsTab.SetActive(false);
                showAllHistory = true;
                OnHistoryPressed();
                break;

            case GameType.TFC1:
                rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
                gameObject.SetActive(true);

                TabsActivate(false, false, false, false, true);
                betDetailsTab.SetActive(false);
                showAllHistory = true;
                OnHistoryPressed();
                break;
            case GameType.HR1:
                rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
                gameObject.SetActive(true);

                TabsActivate(false, false, false, false, true);
                betDetailsTab.SetActive(false);
                showAllHistory = true;
                OnHistoryPressed();
                break;
            case GameType.DC_AB1:
                rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
                gameObject.SetActive(true);

                TabsActivate(false, false, false, false, true);
                betDetailsTab.SetActive(false);
                showAllHistory = true;
                OnHistoryPressed();
                break;
        }
    }
    #endregion


    /// <summary>
    /// Saves the two print choices in PlayerPrefs as 1 or 0 so they persist between sessions, then
    /// hides the panel, which triggers OnDisable and resets the history calendars.
    /// </summary>
    public void OnCloseInfoDialog()
    {
        if (UIManager.Instance.claimPrint)
        {
            PlayerPrefs.SetInt("NPLPGDcl", 1);
        }
        else PlayerPrefs.SetInt("NPLPGDcl", 0);

        if (UIManager.Instance.cancelPrint)
        {
            PlayerPrefs.SetInt("NPLPGDccl", 1);
        }
        else PlayerPrefs.SetInt("NPLPGDccl", 0);



        gameObject.SetActive(false);
    }


    #region PaySlipPreparation

    /// <summary>
    /// Rebuilds the three pay-slip sections from UIManager.Instance.seatBetDict. Each seat's prize
    /// is its chips times the bet price for its seat length; for example, seat "12" with 3 chips
    /// and a price of 90 for length 2 gives 270. Every key's length must be present in betPriceMap,
    /// even for lengths that fit no section.
    /// </summary>
    private void PreparePayslip()
    {

        ClearPayslip(singlePaySlipCont);
        ClearPayslip(doublePaySlipCont);
        ClearPayslip(triplePaySlipCont);

        LinkedList<PayslipSlot> singleSection = new LinkedList<PayslipSlot>();
        LinkedList<PayslipSlot> doubleSection = new LinkedList<PayslipSlot>();
        LinkedList<PayslipSlot> tripleSection = new LinkedList<PayslipSlot>();
        GameController gc = GameController.Instance;
        Dictionary<string, int> data = UIManager.Instance.seatBetDict;

        foreach (string key in data.Keys)
        {
            int chips = data[key];
            int betPrice = gc.betPriceMap[key.Length];
            int totalPrize = chips * betPrice;


            PayslipSlot payslipSlot = new PayslipSlot(key, chips, totalPrize);

            // Seats are bucketed by key length; a key of any other length gets a slot object but
            // goes into no section.
            switch (key.Length)
            {
                case Constants.SINGLE_DIGITS:
                    singleSection.AddLast(payslipSlot);
                    break;
                case Constants.TWO_DIGITS:
                    doubleSection.AddLast(payslipSlot);
                    break;
                case Constants.THREE_DIGITS:
                    tripleSection.AddLast(payslipSlot);
                    break;
            }
        }

        // Seats are ordered by numeric value, so "05" and "5" both sort as 5, and every key must
        // parse as an Int32. OrderBy is stable, so equal values keep their dictionary order.
        List<PayslipSlot> sortedsingleSection = singleSection.OrderBy(t => Convert.ToInt32(t.seat)).ToList();
        List<PayslipSlot> sorteddoubleSection = doubleSection.OrderBy(t => Convert.ToInt32(t.seat)).ToList();
        List<PayslipSlot> sortedtripleSection = tripleSection.OrderBy(t => Convert.ToInt32(t.seat)).ToList();

        // The section number selects the container in PopulatePaySlip and must be 1, 2 or 3.
        PopulatePaySlip(sortedsingleSection, 1);
        PopulatePaySlip(sorteddoubleSection, 2);
        PopulatePaySlip(sortedtripleSection, 3);
    }
    /// <summary>
    /// Shows exactly the tabs passed as true and hides the rest; betDetailsTab is not handled here.
    /// </summary>
    private void TabsActivate(bool rules, bool payCheck, bool history, bool report, bool result)
    {
        rulesTab.SetActive(rules);
        payCheckTab.SetActive(payCheck);
        historyTab.SetActive(history);
        ResultTab.SetActive(result);
        reportTab.SetActive(report);
    }

    /// <summary>
    /// Destroys every row under the container's content object. Unity's Destroy takes effect at the
    /// end of the frame, so rows added later in the same frame sit next to the old ones until then.
    /// </summary>
    private void ClearPayslip(GameObject payslipContainer)
    {
        foreach (Transform child in payslipContainer.transform.GetChild(0).GetChild(0))
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Clears the result rows and draws one row per entry in resulthistory.
    /// </summary>
    private void PrepareResultHistory()
    {

        ClearResultHistory(resultCont);
        PopulateResultHistory(resulthistory);
    }

    /// <summary>
    /// Same content-object clear as ClearPayslip, applied to the result container.
    /// </summary>
    private void ClearResultHistory(GameObject resultContainer)
    {
        foreach (Transform child in resultContainer.transform.GetChild(0).GetChild(0))
        {
            Destroy(child.gameObject);
        }
    }

    #endregion
    #region GameHistoryPrepare

    /// <summary>
    /// Clears the history rows and rebuilds them from GameController.Instance.gameHistory;
    /// PopulateGameHistory also hides the history loading panel.
    /// </summary>
    private void PrepareGameHistory()
    {
        ClearGameHistory(gameHistoryCont);
        PopulateGameHistory(GameController.Instance.gameHistory);
    }

    /// <summary>
    /// Also used by DetailsPressed to empty the bet-details container, because it only depends on
    /// the content-object hierarchy.
    /// </summary>
    private void ClearGameHistory(GameObject gameHistoryContainer)
    {
        foreach (Transform child in gameHistoryContainer.transform.GetChild(0).GetChild(0))
        {
            Destroy(child.gameObject);
        }
    }


    #endregion




    /// <summary>
    /// Opens the bet-details overlay for the selected ticket and lists its single, double, triple
    /// and group bets in one column. If several entries share the ticket id, the last one wins. If
    /// none matches, the overlay stays open with no rows.
    /// </summary>
    public void DetailsPressed()
    {
        if (string.IsNullOrEmpty(selectedTicket))
            return;

        betDetailsTab.SetActive(true);

        ClearGameHistory(betDetailsConstant);

        GameHistory selectedHistory = null;

        foreach (GameHistory history in GameController.Instance.gameHistory)
        {
            if (history.ticketId == (int.Parse(selectedTicket)))
            {
                selectedHistory = history;
            }
        }

        if (selectedHistory == null)
            return;


        // A single counter runs through all four loops, so each section continues below the
        // previous one.
        int j = 0;

        Vector2 dataSize = new Vector2(644, 50);

        List<GameObject> listD = new List<GameObject>();

        //Size Constant
        betDetailsConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(dataSize.x, dataSize.y * ((selectedHistory.BetS.Count + selectedHistory.BetD.Count + selectedHistory.BetT.Count) * 36 + (selectedHistory.GroupBs.Count + selectedHistory.GroupBs.Count * 35)));
        // The content object is moved back to its top position so the list opens at its first row.
        betDetailsConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);

        //Single Bet

        foreach (Bets single in selectedHistory.BetS)
        {
            // Each bet row is parented without keeping world position, so it takes its layout from
            // the content object.
            GameObject go = Instantiate(BetDetailsItem);
            go.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false); //make canvas a parent

            //Rearrange and Populate
            string playerChoice = string.Empty;

            // For lists built by loadData every entry in BetS has a single-digit seat, so the
            // label here is in practice "Single"; the length check keeps the label right for lists
            // built in any other way.
            if (single.seatNo.Length == Constants.SINGLE_DIGITS)
            {
                playerChoice = "Single : ";
            }
            else if (single.seatNo.Length == Constants.TWO_DIGITS)
            {
                playerChoice = "Double : ";
            }
            else if (single.seatNo.Length == Constants.THREE_DIGITS)
            {
                playerChoice = "Triple :";
            }

            // The prefab's children 0, 1 and 2 hold the choice, chips and prize texts, in that
            // order.
            go.transform.GetChild(0).GetComponent<Text>().text = playerChoice + single.seatNo;
            go.transform.GetChild(1).GetComponent<Text>().text = single.chips.ToString();
            go.transform.GetChild(2).GetComponent<Text>().text = single.prize.ToString();

            // Row names are the seat plus "D", so two bets on the same seat produce rows with the
            // same name.
            go.name = single.seatNo + "D";
            listD.Add(go);

            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            // Rows are placed at x 322 and stepped down by row height plus 10, starting 20 down.
            // With a 50-high prefab, rows land at -20, -80 and -140.
            go.transform.localPosition = new Vector3(322, -(j * go.GetComponent<RectTransform>().sizeDelta.y + (j * 10) + 20), 0);
            j++;

        }


        //Dule Bet
        foreach (Bets dule in selectedHistory.BetD)
        {
            GameObject go = Instantiate(BetDetailsItem);
            go.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false); //make canvas a parent

            //Rearrange and Populate
            string playerChoice = string.Empty;

            if (dule.seatNo.Length == Constants.SINGLE_DIGITS)
            {
                playerChoice = "Single : ";
            }
            else if (dule.seatNo.Length == Constants.TWO_DIGITS)
            {
                playerChoice = "Double : ";
            }
            else if (dule.seatNo.Length == Constants.THREE_DIGITS)
            {
                playerChoice = "Triple :";
            }


            go.transform.GetChild(0).GetComponent<Text>().text = playerChoice + dule.seatNo;
            go.transform.GetChild(1).GetComponent<Text>().text = dule.chips.ToString();
            go.transform.GetChild(2).GetComponent<Text>().text = dule.prize.ToString();

            go.name = dule.seatNo + "D";
            listD.Add(go);

            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = new Vector3(322, -(j * go.GetComponent<RectTransform>().sizeDelta.y + (j * 10) + 20), 0);
            j++;

        }


        //Tipuru Bet
        foreach (Bets tipuru in selectedHistory.BetT)
        {
            GameObject go = Instantiate(BetDetailsItem);
            go.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false); //make canvas a parent

            //Rearrange and Populate
            string playerChoice = string.Empty;

            if (tipuru.seatNo.Length == Constants.SINGLE_DIGITS)
            {
                playerChoice = "Single : ";
            }
            else if (tipuru.seatNo.Length == Constants.TWO_DIGITS)
            {
                playerChoice = "Double : ";
            }
            else if (tipuru.seatNo.Length == Constants.THREE_DIGITS)
            {
                playerChoice = "Triple :";
            }


            go.transform.GetChild(0).GetComponent<Text>().text = playerChoice + tipuru.seatNo;
            go.transform.GetChild(1).GetComponent<Text>().text = tipuru.chips.ToString();
            go.transform.GetChild(2).GetComponent<Text>().text = tipuru.prize.ToString();

            go.name = tipuru.seatNo + "D";
            listD.Add(go);

            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = new Vector3(322, -(j * go.GetComponent<RectTransform>().sizeDelta.y + (j * 10) + 20), 0);
            j++;

        }

        //Group Bets
        foreach (GroupBets groupBet in selectedHistory.GroupBs)
        {
            // Group-bet rows use the same prefab and the same running counter as the seat bets.
            GameObject go = Instantiate(BetDetailsItem);
            go.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false); //make canvas a parent

            // Only the JJ-family games and RT1 set a label; for other games the first text keeps
            // whatever the prefab holds.
            switch (UIManager.Instance.gameType)
            {
                case GameType.GameJJ1:
                case GameType.GameJJ2:
                case GameType.GameSOLRIVAN:
                    // JJResultProcessTxt decodes the seat from its first two characters, so a
                    // group seat must be at least two characters long.
                    go.transform.GetChild(0).GetComponent<Text>().text = JJResultProcessTxt(groupBet.seatNo);
                    break;
                case GameType.RT1:
                    // Roulette groups are labelled from their group id and seat list by
                    // RouletteGroupsName.
                    go.transform.GetChild(0).GetComponent<Text>().text = RouletteGroupsName(groupBet.groupID, groupBet.seatNo);
                    break;
            }

            go.transform.GetChild(1).GetComponent<Text>().text = groupBet.chips.ToString();
            go.transform.GetChild(2).GetComponent<Text>().text = groupBet.prize.ToString();

            go.name = groupBet.seatNo + "D";
            listD.Add(go);

            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = new Vector3(322, -(j * go.GetComponent<RectTransform>().sizeDelta.y + (j * 10) + 20), 0);
            j++;
        }



    }

    /// <summary>
    /// Turns a roulette group bet into display text. Fixed groups map to labels such as "RED" or "1
    /// - 18"; a single-number group shows seat 37 as "00"; the two 12-number groups pass the seat
    /// through; any other group id is treated as a comma list in which every "37" becomes "00", so
    /// "1,37,2" becomes "1,00,2".
    /// </summary>
    string RouletteGroupsName(string groupID, string seatNo)
    {
        string data = seatNo;
        switch (groupID)
        {
            default:
                string[] temps = seatNo.Split(',');
                for (int i = 0; i < temps.Length; i++)
                {
                    if (temps[i] == "37") temps[i] = "00";
                }
                data = string.Join(",", temps);
                break;
            case "R_GRP1":
                // The default case is written first, but C# picks it only when no named case
                // matches.
                data = seatNo == "37" ? "00" : seatNo;
                break;
            case "R_GRPC12":
                data = seatNo;
                break;
            case "R_GRPR12":
                data = seatNo;
                break;
            case "R_GRP1-18":
                data = "1 - 18";
                break;
            case "R_GRP19-36":
                data = "19 - 36";
                break;
            case "R_GRPR":
                data = "RED";
                break;
            case "R_GRPB":
                data = "BLACK";
                break;
            case "R_GRPO":
                data = "ODD";
                break;
            case "R_GRPE":
                data = "EVEN";
                break;
        }
        return data;
    }
    /// <summary>
    /// Sizes a section's content object to 89 per slot by 69, then lays the slots out left to
    /// right. A slot's x is 20 plus i times the prefab width plus i times 10, so with an 89-wide
    /// prefab the third slot sits at 218; every slot sits at y -50.
    /// </summary>
    public void PopulatePaySlip(List<PayslipSlot> payslipSlots, int section)
    {
        int i = 0;
        Vector2 dataSize = new Vector2(89, 69);
        switch (section)
        {
            case 1:
                singlePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(dataSize.x * payslipSlots.Count, dataSize.y);
                break;
            case 2:
                doublePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(dataSize.x * payslipSlots.Count, dataSize.y);
                break;
            case 3:
                triplePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(dataSize.x * payslipSlots.Count, dataSize.y);
                break;
        }
        // The section must be 1, 2 or 3; any other value leaves go null and the next line throws.
        foreach (PayslipSlot payslipSlot in payslipSlots)
        {
            GameObject go = null;
            switch (section)
            {
                case 1:
                    go = Instantiate(paySlipSlotPrefab);
                    go.transform.SetParent(singlePaySlipCont.transform.GetChild(0).GetChild(0), false); //make canvas a parent
                    break;
                case 2:
                    go = Instantiate(paySlipSlotPrefab);
                    go.transform.SetParent(doublePaySlipCont.transform.GetChild(0).GetChild(0), false); //make canvas a parent
                    break;
                case 3:
                    go = Instantiate(paySlipSlotPrefab);
                    go.transform.SetParent(triplePaySlipCont.transform.GetChild(0).GetChild(0), false); //make canvas a parent
                    break;
            }

            // Slot texts are found by child name, so the prefab must contain NumberTxt, BetTxt and
            // PrizeTxt.
            go.transform.Find("NumberTxt").GetComponent<Text>().text = payslipSlot.seat;
            go.transform.Find("BetTxt").GetComponent<Text>().text = payslipSlot.chip.ToString();
            go.transform.Find("PrizeTxt").GetComponent<Text>().text = payslipSlot.winPrize.ToString();

            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = new Vector3(20 + i * go.GetComponent<RectTransform>().sizeDelta.x + (i * 10), -50, 0);
            i++;
        }
    }

    #region Results Tab

    /// <summary>
    /// For GameS2W2 the button sound plays first; the Report component on the report tab then
    /// handles its own loading before this panel marks the report tab active.
    /// </summary>
    public void OnReportPressed()
    {
        switch (UIManager.Instance.gameType)
        {
            case GameType.GameS2W2:

                AudioManager.Instance.PlayEffects(Effects.BUTTON_STW);

                break;
        }

        // Report must be a component on the reportTab object, or GetComponent returns null and the
        // call throws.
        reportTab.GetComponent<Report>().OnReportPressed();

        payBtn.GetComponent<Image>().sprite = TabNormalSprite;
        rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
        historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ReportBtn.GetComponent<Image>().sprite = TabPressedSprite;
        TabsActivate(false, false, false, true, false);
    }



    #endregion
    /// <summary>
    /// Draws one row per history entry that passes the visibility filter, fills its columns
    /// according to the game type, and sums the play, won, end-point and commission totals over
    /// settled, uncancelled tickets. It also sets the state of the all-claim and details buttons
    /// and hides the history loading panel.
    /// </summary>
    private void PopulateGameHistory(List<GameHistory> gameHistoryList)
    {
        int i = 0;
        int playedPrice = 0;
        int winningAmt = 0;
        playTotal = 0;
        wonTotal = 0;
        endPTotal = 0;
        commTotal = 0;

        // With an empty list, claim and cancel are also turned off, because no row can be selected
        // for GHClicked.
        if (gameHistoryList.Count == 0)
        {
            this.allClaimButtonGH.interactable = false;
            this.claimButtonGH.interactable = false;
            this.detailsButtonGH.interactable = false;
            this.cancelButtonGH.interactable = false;
        }

        Vector2 dataSize = new Vector2(743, 70);
        Debug.Log("count: " + gameHistoryList.Count);
        // The content height is 70 per entry in the list, including entries the filter leaves
        // undrawn, so filtered lists leave empty space below the rows.
        gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(dataSize.x, dataSize.y * gameHistoryList.Count);
        gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        GameController gc = GameController.Instance;

        // All-claim starts disabled and is turned on by the first row drawn in the PENDING state.
        this.allClaimButtonGH.interactable = false;
        detailsButtonGH.interactable = false;

        if(gameHistoryList.Count > 0)
        {
            detailsButtonGH.interactable = true;
        }
        foreach (GameHistory history in gameHistoryList)
        {
            // Because && binds tighter than ||, a row is drawn if it is an uncancelled ticket on
            // the current spin, or an uncancelled, unclaimed ticket with a non-zero win, or
            // showAllHistory is true. For example, with the flag off, an older ticket that is
            // already claimed is skipped.
            if ((history.gameId == GameController.Instance.spinID && !history.cancelled) || (!history.claimed && !history.cancelled && (history.winChips != 0) || showAllHistory))
            {
                GameObject go = Instantiate(gameHistoryPrefab);
                go.transform.SetParent(gameHistoryCont.transform.GetChild(0).GetChild(0), false); //make measureCanvas a parent
                go.transform.Find("TicketID").GetComponent<Text>().text = history.ticketId.ToString();
                go.transform.Find("BetTxt").GetComponent<Text>().text = history.playedChips.ToString();

                // The cases differ mainly in the game-id text and in how the result is decoded;
                // the total and status logic is repeated in each case.
                switch (UIManager.Instance.gameType)
                {
                    case GameType.TC1:
                    case GameType.HR1:
                    case GameType.DC_AB1:
                        // TC1, HR1 and DC_AB1 show the id with a tag inserted by
                        // addGameIDSeperator; the other game types show the raw id.
                        go.transform.Find("GameIdTxt").GetComponent<Text>().text = addGameIDSeperator(history.gameId);
                        // A ticket on the current spin has no result yet, so won, end-point and
                        // result stay blank, only a cancellation is shown, and nothing is added to
                        // the totals.
                        if (history.gameId == gc.spinID)
                        {
                            go.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                            go.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                            if (history.cancelled)
                            {
                                go.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                                go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                            }
                            else
                            {
                                go.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                            }
                            go.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            go.transform.Find("DrawTimeTxt").GetComponent<Text>().text = history.DrawTime;
                        }
                        else
                        {
                            // A settled ticket always shows its win, but it adds to the totals
                            // only when it is not cancelled.
                            go.transform.Find("WonTxt").GetComponent<Text>().text = history.winChips.ToString();
                            if (!history.cancelled)
                            {
                                playTotal += history.playedChips;
                                commTotal += history.comm;
                                go.transform.Find("CommTxt").GetComponent<Text>().text = history.comm.ToString();
                            }

                            if (history.winChips > 0 && !history.cancelled)
                            {
                                wonTotal += history.winChips;
                            }

                            if (!history.cancelled)
                            {

                                playedPrice = history.playedChips;
                                winningAmt = history.winChips;
                                // End-point is played minus won: 100 played and 40 won gives 60, a
                                // losing ticket gives its full stake, and a win larger than the
                                // stake gives a negative value.
                                int endP = playedPrice - winningAmt;
                                endPTotal = endPTotal + endP;
                                go.transform.Find("EndPTxt").GetComponent<Text>().text = endP.ToString();
                                if (history.winChips == 0)
                                {
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;
                                }
                                else if (history.claimed)
                                {
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE";
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                                }
                                else
                                {
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING";
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                                    // Any row left in the PENDING state enables all-claim, which
                                    // matches the condition AllClaimTicket uses to collect ids.
                                    this.allClaimButtonGH.interactable = true;
                                }
                            }
                            else
                            {
                                go.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                                go.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                                go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                            }

                            // A bonus value of 1 and a ticket without a bonus both show "-N"; a
                            // ticket with a bonus shows its value, so lucky number 7 with value 3
                            // becomes "7 -3X".
                            if (history.bonusSpinVal == 1)
                                go.transform.Find("ResultTxt").GetComponent<Text>().text = history.luckyNo + " -N";
                            else if (history.hasBonus)
                                go.transform.Find("ResultTxt").GetComponent<Text>().text = history.luckyNo + " -" + history.bonusSpinVal + "X";
                            else
                                go.transform.Find("ResultTxt").GetComponent<Text>().text = history.luckyNo + " -N";
                            go.transform.Find("DrawTimeTxt").GetComponent<Text>().text = history.DrawTime;
                        }
                        break;
                    case GameType.DOUBLE_CHANCE:
                        // Double chance shows the raw game id with no inserted tag.
                        go.transform.Find("GameIdTxt").GetComponent<Text>().text = history.gameId;
                        if (history.gameId == gc.spinID)
                        {
                            go.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                            go.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                            if (history.cancelled)
                            {
                                go.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                                go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                            }
                            else
                            {
                                go.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                            }
                            go.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            go.transform.Find("DrawTimeTxt").GetComponent<Text>().text = history.DrawTime;
                        }
                        else
                        {
                            go.transform.Find("WonTxt").GetComponent<Text>().text = history.winChips.ToString();
                            if (!history.cancelled)
                            {
                                playTotal += history.playedChips;
                                commTotal += history.comm;
                                go.transform.Find("CommTxt").GetComponent<Text>().text = history.comm.ToString();
                            }

                            if (history.winChips > 0 && !history.cancelled)
                            {
                                wonTotal += history.winChips;
                            }

                            if (!history.cancelled)
                            {

                                playedPrice = history.playedChips;
                                winningAmt = history.winChips;
                                int endP = playedPrice - winningAmt;
                                endPTotal = endPTotal + endP;
                                go.transform.Find("EndPTxt").GetComponent<Text>().text = endP.ToString();
                                if (history.winChips == 0)
                                {
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;
                                }
                                else if (history.claimed)
                                {
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE";
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                                }
                                else
                                {
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING";
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                                    this.allClaimButtonGH.interactable = true;
                                }
                            }
                            else
                            {
                                go.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                                go.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                                go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                            }

                            if (history.bonusSpinVal == 1)
                                go.transform.Find("ResultTxt").GetComponent<Text>().text = history.luckyNo + " -N";
                            else if (history.hasBonus)
                                go.transform.Find("ResultTxt").GetComponent<Text>().text = history.luckyNo + " -" + history.bonusSpinVal + "X";
                            else
                                go.transform.Find("ResultTxt").GetComponent<Text>().text = history.luckyNo + " -N";
                            go.transform.Find("DrawTimeTxt").GetComponent<Text>().text = history.DrawTime;
                        }
                        break;
                    case GameType.GameS2W1:
                    case GameType.GameS2W2:
                        // The S2W games differ from the other cases in three ways: no commission
                        // is added or shown, the current spin's draw time is left blank, and
                        // end-point is computed before the cancellation check, though only
                        // uncancelled tickets use it.
                        go.transform.Find("GameIdTxt").GetComponent<Text>().text = history.gameId;
                        if (history.gameId == gc.spinID)
                        {
                            go.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                            go.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                            if (history.cancelled)
                            {
                                go.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                                go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                            }
                            else
                            {
                                go.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                            }
                            go.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            go.transform.Find("DrawTimeTxt").GetComponent<Text>().text = string.Empty;
                        }
                        else
                        {
                            go.transform.Find("WonTxt").GetComponent<Text>().text = history.winChips.ToString();
                            if (!history.cancelled)
                            {
                                playTotal += history.playedChips;
                            }

                            if (history.winChips > 0 && !history.cancelled)
                            {
                                wonTotal += history.winChips;
                            }

                            playedPrice = history.playedChips;
                            winningAmt = history.winChips;
                            int endP = playedPrice - winningAmt;
                            if (!history.cancelled)
                            {
                                endPTotal += endP;
                                go.transform.Find("EndPTxt").GetComponent<Text>().text = endP.ToString();
                                if (history.winChips == 0)
                                {
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;
                                }
                                else if (history.claimed)
                                {
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE";
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                                }
                                else
                                {
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING";
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                                    this.allClaimButtonGH.interactable = true;
                                }
                            }
                            else
                            {
                                go.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                                go.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                                go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                            }

                            if (history.bonusSpinVal == 1)
                                go.transform.Find("ResultTxt").GetComponent<Text>().text = history.luckyNo + " -N";
                            else if (history.hasBonus)
                                go.transform.Find("ResultTxt").GetComponent<Text>().text = history.luckyNo + " -" + history.bonusSpinVal + "X";
                            else
                                go.transform.Find("ResultTxt").GetComponent<Text>().text = history.luckyNo + " -N";
                            go.transform.Find("DrawTimeTxt").GetComponent<Text>().text = history.DrawTime;
                        }
                        break;
                    case GameType.GameJJ1:
                    case GameType.GameJJ2:
                    case GameType.GameSOLRIVAN:
                    case GameType.Game16C:
                        // The JJ-family games and Game16C decode the result with
                        // JJResultProcessTxt, which applies the rank table for the active game
                        // type.
                        go.transform.Find("GameIdTxt").GetComponent<Text>().text = history.gameId;
                        if (history.gameId == gc.spinID)
                        {
                            go.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                            go.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                            if (history.cancelled)
                            {
                                go.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                                go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                            }
                            else
                            {
                                go.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                            }
                            go.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            go.transform.Find("DrawTimeTxt").GetComponent<Text>().text = history.DrawTime;
                        }
                        else
                        {
                            go.transform.Find("WonTxt").GetComponent<Text>().text = history.winChips.ToString();
                            if (!history.cancelled)
                            {
                                playTotal += history.playedChips;
                                commTotal += history.comm;
                                go.transform.Find("CommTxt").GetComponent<Text>().text = history.comm.ToString();
                            }

                            if (history.winChips > 0 && !history.cancelled)
                            {
                                wonTotal += history.winChips;
                            }

                            if (!history.cancelled)
                            {

                                playedPrice = history.playedChips;
                                winningAmt = history.winChips;
                                int endP = playedPrice - winningAmt;
                                endPTotal = endPTotal + endP;
                                go.transform.Find("EndPTxt").GetComponent<Text>().text = endP.ToString();
                                if (history.winChips == 0)
                                {
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;
                                }
                                else if (history.claimed)
                                {
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE";
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                                }
                                else
                                {
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING";
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                                    this.allClaimButtonGH.interactable = true;
                                }
                            }
                            else
                            {
                                go.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                                go.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                                go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                            }

                            if (history.bonusSpinVal == 1)
                                go.transform.Find("ResultTxt").GetComponent<Text>().text = JJResultProcessTxt(history.luckyNo) + " -N";
                            else if (history.hasBonus)
                                go.transform.Find("ResultTxt").GetComponent<Text>().text = JJResultProcessTxt(history.luckyNo) + " -" + history.bonusSpinVal + "X";
                            else
                                go.transform.Find("ResultTxt").GetComponent<Text>().text = JJResultProcessTxt(history.luckyNo) + " -N";
                            go.transform.Find("DrawTimeTxt").GetComponent<Text>().text = history.DrawTime;
                        }
                        break;
                    case GameType.ABC1:
                        // ABC1 shows the raw id and decodes the result with ABCResultProcessTxt
                        // into a side, suit and card.
                        go.transform.Find("GameIdTxt").GetComponent<Text>().text = history.gameId;
                        if (history.gameId == gc.spinID)
                        {
                            go.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                            go.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                            if (history.cancelled)
                            {
                                go.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                                go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                            }
                            else
                            {
                                go.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                            }
                            go.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            go.transform.Find("DrawTimeTxt").GetComponent<Text>().text = history.DrawTime;
                        }
                        else
                        {
                            go.transform.Find("WonTxt").GetComponent<Text>().text = history.winChips.ToString();
                            if (!history.cancelled)
                            {
                                playTotal += history.playedChips;
                                commTotal += history.comm;
                                go.transform.Find("CommTxt").GetComponent<Text>().text = history.comm.ToString();
                            }

                            if (history.winChips > 0 && !history.cancelled)
                            {
                                wonTotal += history.winChips;
                            }

                            if (!history.cancelled)
                            {

                                playedPrice = history.playedChips;
                                winningAmt = history.winChips;
                                int endP = playedPrice - winningAmt;
                                endPTotal = endPTotal + endP;
                                go.transform.Find("EndPTxt").GetComponent<Text>().text = endP.ToString();
                                if (history.winChips == 0)
                                {
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;
                                }
                                else if (history.claimed)
                                {
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE";
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                                }
                                else
                                {
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING";
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                                    this.allClaimButtonGH.interactable = true;
                                }
                            }
                            else
                            {
                                go.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                                go.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                                go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                            }

                            if (history.bonusSpinVal == 1)
                                go.transform.Find("ResultTxt").GetComponent<Text>().text = ABCResultProcessTxt(history.luckyNo) + " -N";
                            else if (history.hasBonus)
                                go.transform.Find("ResultTxt").GetComponent<Text>().text = ABCResultProcessTxt(history.luckyNo) + " -" + history.bonusSpinVal + "X";
                            else
                                go.transform.Find("ResultTxt").GetComponent<Text>().text = ABCResultProcessTxt(history.luckyNo) + " -N";
                            go.transform.Find("DrawTimeTxt").GetComponent<Text>().text = history.DrawTime;
                        }
                        break;
                    case GameType.TFC1:
                        // TFC1 also uses JJResultProcessTxt, which has its own rank table for
                        // TFC1.
                        go.transform.Find("GameIdTxt").GetComponent<Text>().text = history.gameId;
                        if (history.gameId == gc.spinID)
                        {
                            go.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                            go.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                            if (history.cancelled)
                            {
                                go.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                                go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                            }
                            else
                            {
                                go.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                            }
                            go.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            go.transform.Find("DrawTimeTxt").GetComponent<Text>().text = history.DrawTime;
                        }
                        else
                        {
                            go.transform.Find("WonTxt").GetComponent<Text>().text = history.winChips.ToString();
                            if (!history.cancelled)
                            {
                                playTotal += history.playedChips;
                                commTotal += history.comm;
                                go.transform.Find("CommTxt").GetComponent<Text>().text = history.comm.ToString();
                            }

                            if (history.winChips > 0 && !history.cancelled)
                            {
                                wonTotal += history.winChips;
                            }

                            if (!history.cancelled)
                            {

                                playedPrice = history.playedChips;
                                winningAmt = history.winChips;
                                int endP = playedPrice - winningAmt;
                                endPTotal = endPTotal + endP;
                                go.transform.Find("EndPTxt").GetComponent<Text>().text = endP.ToString();
                                if (history.winChips == 0)
                                {
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;
                                }
                                else if (history.claimed)
                                {
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE";
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                                }
                                else
                                {
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING";
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                                    this.allClaimButtonGH.interactable = true;
                                }
                            }
                            else
                            {
                                go.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                                go.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                                go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                            }

                            if (history.bonusSpinVal == 1)
                                go.transform.Find("ResultTxt").GetComponent<Text>().text = JJResultProcessTxt(history.luckyNo) + " -N";
                            else if (history.hasBonus)
                                go.transform.Find("ResultTxt").GetComponent<Text>().text = JJResultProcessTxt(history.luckyNo) + " -" + history.bonusSpinVal + "X";
                            else
                                go.transform.Find("ResultTxt").GetComponent<Text>().text = JJResultProcessTxt(history.luckyNo) + " -N";
                            go.transform.Find("DrawTimeTxt").GetComponent<Text>().text = history.DrawTime;
                        }
                        break;
                    case GameType.RT1:
                        // Roulette shows lucky number 37 as "00", the same way RouletteGroupsName
                        // does for seats.
                        go.transform.Find("GameIdTxt").GetComponent<Text>().text = history.gameId;
                        if (history.gameId == gc.spinID)
                        {
                            go.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                            go.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                            if (history.cancelled)
                            {
                                go.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                                go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                            }
                            else
                            {
                                go.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                            }
                            go.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            go.transform.Find("DrawTimeTxt").GetComponent<Text>().text = history.DrawTime;
                        }
                        else
                        {
                            go.transform.Find("WonTxt").GetComponent<Text>().text = history.winChips.ToString();
                            if (!history.cancelled)
                            {
                                playTotal += history.playedChips;
                                commTotal += history.comm;
                                go.transform.Find("CommTxt").GetComponent<Text>().text = history.comm.ToString();
                            }

                            if (history.winChips > 0 && !history.cancelled)
                            {
                                wonTotal += history.winChips;
                            }

                            if (!history.cancelled)
                            {

                                playedPrice = history.playedChips;
                                winningAmt = history.winChips;
                                int endP = playedPrice - winningAmt;
                                endPTotal = endPTotal + endP;
                                go.transform.Find("EndPTxt").GetComponent<Text>().text = endP.ToString();
                                if (history.winChips == 0)
                                {
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;
                                }
                                else if (history.claimed)
                                {
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE";
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                                }
                                else
                                {
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING";
                                    go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                                    this.allClaimButtonGH.interactable = true;
                                }
                            }
                            else
                            {
                                go.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                                go.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                                go.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                            }

                            if (history.bonusSpinVal == 1)
                                go.transform.Find("ResultTxt").GetComponent<Text>().text = (history.luckyNo == "37" ? "00" : history.luckyNo) + " -N";
                            else if (history.hasBonus)
                                go.transform.Find("ResultTxt").GetComponent<Text>().text = (history.luckyNo == "37" ? "00" : history.luckyNo) + " -" + history.bonusSpinVal + "X";
                            else
                                go.transform.Find("ResultTxt").GetComponent<Text>().text = (history.luckyNo == "37" ? "00" : history.luckyNo) + " -N";
                            go.transform.Find("DrawTimeTxt").GetComponent<Text>().text = history.DrawTime;
                        }
                        break;
                }
                // Set after the switch, so every drawn row shows its ticket time; a game type with
                // no case above gets only ticket id, bet and ticket time.
                go.transform.Find("TicketTimeTxt").GetComponent<Text>().text = history.ticketTime;

                // Each row is named after its ticket id, the same id text shown in its TicketID
                // column.
                go.name = "" + history.ticketId;
                go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                // Rows are stacked by the prefab's height plus 10; with a 70-high prefab, rows sit
                // at 0, -80 and -160, counting only the rows actually drawn.
                go.transform.localPosition = new Vector3(0, -(i * go.GetComponent<RectTransform>().sizeDelta.y + (i * 10)), 0);
                i++;
            }

        }

        // Totals are written after all rows are drawn, and hiding the loading panel here ends a
        // successful history load.
        playTotalT.text = playTotal.ToString();
        wonTotalT.text = wonTotal.ToString();
        endPTotalT.text = endPTotal.ToString();
        commTotalTxt.text = commTotal.ToString();
        gameHistoryLoadingPanel.SetActive(false);
    }

    
    /// <summary>
    /// Decodes an ABC result: the first digit gives the side (0 ANDAR, 1 BAHAR), the second the
    /// suit, and the rest the card, where 0 is A, 10 J, 11 Q and 12 K. For example, "020" gives
    /// "ANDAR DA" and "1312" gives "BAHAR CK". The first character must be a digit and the string
    /// at least three characters long; an unknown side digit leaves the side empty, so the text
    /// starts with a space.
    /// </summary>
    string ABCResultProcessTxt(string data)
    {

        string suit = string.Empty, cardN = string.Empty, side = string.Empty;

        int sideTemp = int.Parse(data.Substring(0, 1));
        string suitTemp = data.Substring(1, 1);
        string cardNtemp = data.Substring(2, 1);

        switch (sideTemp)
        {
            case 0:
                side = "ANDAR";
                break;
            case 1:
                side = "BAHAR";
                break;
            default:
                break;
        }

        // Four characters mean a two-digit card number, which is read from the last two characters
        // in place of the single third character.
        if (data.Length == 4)
        {
            cardNtemp = data.Substring(2, 2);
        }


        switch (suitTemp)
        {
            case "0":
                suit = "H";
                break;
            case "1":
                suit = "S";
                break;
            case "2":
                suit = "D";
                break;
            case "3":
                suit = "C";
                break;
        }

        // Card numbers 1 to 9 pass through as they are, through the default case.
        switch (cardNtemp)
        {
            case "0":
                cardN = "A";
                break;
            default:
                cardN = cardNtemp;
                break;
            case "10":
                cardN = "J";
                break;
            case "11":
                cardN = "Q";
                break;
            case "12":
                cardN = "K";
                break;
        }
        return side + " " + suit + cardN;
    }

    /// <summary>
    /// Decodes a two-character card code: the first character is a rank whose table depends on the
    /// game type, and the second a suit (0 H, 1 S, 2 D, 3 C). For example, "12" in JJ1 gives "QD",
    /// "01" in Game16C gives "AS", and "40" in TFC1 gives "10H". Other game types get an empty
    /// rank. The input must be at least two characters long.
    /// </summary>
    string JJResultProcessTxt(string data)
    {

        string rank = string.Empty;
        string suitType = string.Empty;

        // The JJ-family table stops at K; Game16C adds A before J; TFC1 counts down from A to 9.
        switch (UIManager.Instance.gameType)
        {
            case GameType.GameJJ1:
            case GameType.GameJJ2:
            case GameType.GameSOLRIVAN:
                switch (data.Substring(0, 1))
                {
                    case "0":
                        rank = "J";
                        break;
                    case "1":
                        rank = "Q";
                        break;
                    case "2":
                        rank = "K";
                        break;
                }
                break;
            case GameType.Game16C:
                switch (data.Substring(0, 1))
                {
                    case "0":
                        rank = "A";
                        break;
                    case "1":
                        rank = "J";
                        break;
                    case "2":
                        rank = "Q";
                        break;
                    case "3":
                        rank = "K";
                        break;
                }
                break;
            case GameType.TFC1:
                switch (data.Substring(0, 1))
                {
                    case "0":
                        rank = "A";
                        break;
                    case "1":
                        rank = "K";
                        break;
                    case "2":
                        rank = "Q";
                        break;
                    case "3":
                        rank = "J";
                        break;
                    case "4":
                        rank = "10";
                        break;
                    case "5":
                        rank = "9";
                        break;
                }
                break;
        }


        // An unknown suit digit leaves the suit empty, so the result is the rank alone.
        switch (data.Substring(1, 1))
        {
            case "0":
                suitType = "H";
                break;
            case "1":
                suitType = "S";
                break;
            case "2":
                suitType = "D";
                break;
            case "3":
                suitType = "C";
                break;
        }
        return rank + suitType;
    }
    /// <summary>
    /// Finds the card sprite for a two-character result, using the same rank and suit tables as
    /// JJResultProcessTxt but without the TFC1 case. The sprite is matched by name in resultImages,
    /// with the last match winning; results of any other length, or with no matching sprite, return
    /// null.
    /// </summary>
    Sprite JJResultProcess(string resultData)
    {
        Sprite sprite = null;

        if (resultData.Length == 2)
        {
            string rank = string.Empty;
            string suitType = string.Empty;

            switch (UIManager.Instance.gameType)
            {
                case GameType.GameJJ1:
                case GameType.GameJJ2:
                case GameType.GameSOLRIVAN:
                    switch (resultData.Substring(0, 1))
                    {
                        case "0":
                            rank = "J";
                            break;
                        case "1":
                            rank = "Q";
                            break;
                        case "2":
                            rank = "K";
                            break;
                    }
                    break;
                case GameType.Game16C:
                    switch (resultData.Substring(0, 1))
                    {
                        case "0":
                            rank = "A";
                            break;
                        case "1":
                            rank = "J";
                            break;
                        case "2":
                            rank = "Q";
                            break;
                        case "3":
                            rank = "K";
                            break;
                    }
                    break;
            }


            switch (resultData.Substring(1, 1))
            {
                case "0":
                    suitType = "H";
                    break;
                case "1":
                    suitType = "S";
                    break;
                case "2":
                    suitType = "D";
                    break;
                case "3":
                    suitType = "C";
                    break;
            }

            // A sprite name must be exactly rank followed by suit, such as "QD", to be picked.
            foreach (Sprite img in resultImages)
            {

                if (img.name == rank + suitType)
                {
                    sprite = img;
                }
            }
        }

        return sprite;
    }


    /// <summary>
    /// Splits a time string into two lines: characters 0 to 8, then characters 10 to 14, dropping
    /// the character at index 9 and anything after index 14. The input must be at least 15
    /// characters long, or Substring throws.
    /// </summary>
    public string timeTxtDivider(string data)
    {
        string firstPart = data.Substring(0, 9);
        string secondPart = data.Substring(10, 5);
        return firstPart + "\n" + secondPart;
    }

    /// <summary>
    /// Sizes the result content object to 70 per result, then draws one row per result, stacked
    /// down by row height plus 10, and hides the result loading panel at the end.
    /// </summary>
    private void PopulateResultHistory(List<ResultHistory> resultHis)
    {
        int i = 0;
        Vector2 dataSize = new Vector2(743, 70);
        resultCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(dataSize.x, dataSize.y * resultHis.Count);
        resultCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        foreach (ResultHistory results in resultHis)
        {
            GameObject go = Instantiate(resultPrefab);
            go.transform.SetParent(resultCont.transform.GetChild(0).GetChild(0), false); //make measureCanvas a parent
            go.transform.Find("Time").GetComponent<Text>().text = results.date;
            switch (UIManager.Instance.gameType)
            {
                // Most game types show the result as text; the JJ-family games show a card sprite
                // in the result's first child and blank its text child.
                default:
                    go.transform.Find("Result").GetComponent<Text>().text = results.result;
                    break;
                case GameType.GameJJ1:
                case GameType.GameJJ2:
                case GameType.GameSOLRIVAN:
                    // JJResultProcess returns null for a result that is not two characters or has
                    // no matching sprite, which leaves the image with no sprite.
                    go.transform.Find("Result").GetChild(0).GetComponent<Image>().sprite = JJResultProcess(results.result);
                    go.transform.Find("Result").GetChild(1).GetComponent<Text>().text = string.Empty;
                    break;
            }

            // Rows are named by their index plus "R", so names follow draw order, not the result's
            // value.
            go.name = "" + i + "R";
            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = new Vector3(0, -(i * go.GetComponent<RectTransform>().sizeDelta.y + (i * 10)), 0);
            i++;
        }
        resultLoadingPanel.SetActive(false);
    }

    //Resets the calendars when the panel is deactivated.
    void OnDisable()
    {
        // Runs whenever the panel is deactivated, including by Init, OnCloseInfoDialog and
        // EnablePanel(false).
        gameHistory0.Reset();
        gameHistory1.Reset();
    }

    /// <summary>
    /// Clears the pay-slip and history rows when the panel is destroyed; the result and bet-detail
    /// rows are not cleared here.
    /// </summary>
    void OnDestroy()
    {
        ClearPayslip(singlePaySlipCont);
        ClearPayslip(doublePaySlipCont);
        ClearPayslip(triplePaySlipCont);
        ClearGameHistory(gameHistoryCont);
    }

    /// <summary>
    /// Shows or hides the panel without changing tabs; hiding it triggers OnDisable.
    /// </summary>
    internal void EnablePanel(bool active)
    {
        gameObject.SetActive(active);
    }
}
