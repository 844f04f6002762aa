using UnityEngine;
using UnityEngine.UI;

public class LastGameHistory : MonoBehaviour {
    public Text timeTxt, betAmtTxt, winAmtTxt, spinTxt;

    /// <summary>
    /// Parses a server timestamp in the fixed invariant-culture pattern below; any other shape
    /// makes ParseExact throw and leaves the row's fields unset.
    /// </summary>
    public void SetData(string time, int betAmt, int winAmt, string spin){
        // "CEST" is matched as literal text, so a string carrying any other zone label fails to
        // parse.
        var format = "ddd MMM dd HH:mm:ss CEST yyyy";
        timeTxt.text = System.DateTime.ParseExact(time, format, System.Globalization.CultureInfo.InvariantCulture)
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
