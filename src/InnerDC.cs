/*
 * Passes UIManager's current power spin value and mode to ShowPowerModeOnSpin on the parent
 * object's WheelDC.
 */
using UnityEngine;
using Galnevio;

public class InnerDC : MonoBehaviour
{

    private void OnXAnimComplete()
    {
        GameController c = GameController.Instance;
      
        transform.parent.GetComponent<WheelDC>().
        ShowPowerModeOnSpin(UIManager.Instance.powerSpinValue, UIManager.Instance.powerSpinMode);

        
    }
}
