using UnityEngine;
using UnityEngine.UI;

public class LastGameHistory : MonoBehaviour {
    public Text timeTxt, betAmtTxt, winAmtTxt, spinTxt;

    /// <summary>
    /// Parses a server timestamp in the fixed invariant-culture patterns below; any other shape
    /// makes ParseExact throw and leaves the row's fields unset.
    /// </summary>
    public void SetData(string time, int betAmt, int winAmt, string spin){
        // The zone label is matched as literal text: "CEST" in summer time, "CET" in standard time.
        var format = new[] { "ddd MMM dd HH:mm:ss CEST yyyy", "ddd MMM dd HH:mm:ss CET yyyy" };
        timeTxt.text = System.DateTime.ParseExact(time, format, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None)
                          .ToString("MM/dd/yyyy HH:mm:ss");
             
        betAmtTxt.text = betAmt.ToString();
        winAmtTxt.text = winAmt.ToString();
        spinTxt.text = spin;
    }

    public void OnClose(){
        // Destroys the whole row object, not only this component.
        Destroy(this.gameObject);
    }
}
