/*
 * Runs the centre wheel's animator clips, a coin particle burst and a power spin badge image.
 * Awake spawns the coin particle system under the centre wheel and starts the timer clip; the
 * rotation methods switch clips at once by cross-fading with zero duration. The power-mode methods
 * pick a badge sprite from the spin value and tween its scale, position and alpha with LeanTween.
 * The badge is shown only when the game controller reports a player bonus. The spawned particle
 * object is destroyed together with the wheel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Wheel : MonoBehaviour
{
    public GameObject centerWheel;

    public Sprite[] powerValSprite;

    public Image powerSpinImg;

    public GameObject coinPSPrefab;

    /// <summary>
    /// True from Awake until the first StartCenterWheelRotation call.
    /// </summary>
    public bool firstRun;
    /// <summary>
    /// Mode and value from the latest ShowPowerModeOnSpin call.
    /// </summary>
    bool prevSpinMode;
    int prevSpinValue;

    public ParticleSystem coinPS { get; set; }

    void Awake ()
    {
        firstRun = true;
        var centerWheelAnimator = centerWheel.GetComponent<Animator> ();

        // Created from the prefab and kept hidden until ThrowCoins; it is parented to the centre
        // wheel at local origin and scale 0.66.
        coinPS = Instantiate (coinPSPrefab).gameObject.GetComponent<ParticleSystem> ();
        coinPS.gameObject.SetActive (false);
        coinPS.transform.SetParent (centerWheel.transform);
        coinPS.transform.localPosition = new UnityEngine.Vector3 (0.0f, 0.0f, 0.0f);
        coinPS.transform.localScale = new Vector3 (0.66f, 0.66f, 0.66f);

        centerWheelAnimator.Play ("TripleChanceTimer");
    }

    /// <summary>
    /// A zero-duration CrossFade switches to the clip immediately.
    /// </summary>
    public void StartCenterWheelRotation (string clip)
    {
        firstRun = false;
        var centerWheelAnimator = centerWheel.GetComponent<Animator> ();

        centerWheelAnimator.CrossFade (clip, 0.0f);
    }

    public void StopCenterWheelRotation (string clip)
    {
        var centerWheelAnimator = centerWheel.GetComponent<Animator> ();
        centerWheelAnimator.CrossFade (clip, 0.0f);
    }

    public void Reset ()
    {

    }

    /// <summary>
    /// Hides the badge, stops tweens on the centre wheel's first child and fades that child's alpha
    /// to 0 over 0.3 seconds.
    /// </summary>
    public void CancelTweens ()
    {
        powerSpinImg.gameObject.SetActive (false);
        Image resultBG = centerWheel.transform.GetChild (0).GetComponent<Image> ();
        LeanTween.cancel (resultBG.GetComponent<RectTransform> ());
        LeanTween.alpha (resultBG.GetComponent<RectTransform> (), 0.0f, 0.3f);
    }

    public void ThrowCoins ()
    {
        coinPS.gameObject.SetActive (true);
        coinPS.Play ();
        AudioManager.Instance.PlayEffects (Effects.COIN_ANIMATION);
    }

    public void ShowPowerModeBeforeSpin (int powerSpinValue, bool powerSpinMode)
    {
    }

    /// <summary>
    /// With a bonus and power mode, the badge is shown and the result text is moved to the origin.
    /// With a bonus but no power mode, both are left as they are. Without a bonus, the badge is
    /// hidden.
    /// </summary>
    public void ShowPowerModeAfterSpin (int powerSpinValue, bool powerSpinMode)
    {
        LeanTween.cancel (powerSpinImg.GetComponent<RectTransform> ());
        LeanTween.cancel (UIManager.Instance.GetResultTxt ().gameObject);
        UIManager.Instance.GetResultTxt ().gameObject.SetActive (true);

        if (Galnevio.GameController.Instance.playerBonus)
        {            
			// show power mode img
			if(powerSpinMode)
            { 
            	powerSpinImg.gameObject.SetActive(true);
           		UIManager.Instance.GetResultTxt().transform.localPosition = new UnityEngine.Vector3(0,0,0);
			}
        }
        else
        {
            powerSpinImg.gameObject.SetActive(false);
            UIManager.Instance.GetResultTxt().transform.localPosition = new UnityEngine.Vector3(0,0,0);
        }
    }

    public void ShowPowerModeOnReset (int powerSpinValue, bool powerSpinMode)
    {
    }

    public void ShowPowerModeOnSpin (int powerSpinValue, bool powerSpinMode)
    {
        Debug.Log ("showOnspin");
        prevSpinMode = powerSpinMode;
        prevSpinValue = powerSpinValue;

        LeanTween.cancel (powerSpinImg.rectTransform);
        powerSpinImg.gameObject.SetActive (false);
        powerSpinImg.color = new Color32 (255, 255, 255, 255);

        if (powerSpinMode)
        {
            // Sprite index is the value minus one, and 0 stays 0; example: value 3 uses sprite 2.
            powerSpinImg.sprite = powerValSprite[powerSpinValue == 0 ? 0 : powerSpinValue - 1];
        }
        else
        {
            powerSpinImg.sprite = powerValSprite[0];
        }

        // Brings the badge back to full scale, local y 0 and full alpha over 0.1 seconds, undoing
        // ScalePowerModeOnSpin.
        LeanTween.scale (powerSpinImg.rectTransform, new Vector3 (1.0f, 1.0f, 1.0f), 0.1f);
        LeanTween.moveLocalY (powerSpinImg.gameObject, 0.0f, 0.1f);
        LeanTween.alpha (powerSpinImg.gameObject, 1.0f, 0.1f);

        if (Galnevio.GameController.Instance.playerBonus)
        {
            // show power mode img
            if (powerSpinMode)
            {
                powerSpinImg.gameObject.SetActive (true);
            }
        }
        else
        {
            powerSpinImg.gameObject.SetActive (false);
        }
    }

    /// <summary>
    /// Picks the sprite like ShowPowerModeOnSpin, then shrinks the hidden badge to 0.4 and moves it
    /// to local y -40 over 0.3 seconds.
    /// </summary>
    public void ScalePowerModeOnSpin (int powerSpinValue, bool powerSpinMode)
    {
        LeanTween.cancel (powerSpinImg.rectTransform);

        powerSpinImg.gameObject.SetActive (false);
        if (powerSpinMode)
        {
            powerSpinImg.sprite = powerValSprite[powerSpinValue == 0 ? 0 : powerSpinValue - 1];
        }
        else
        {
            powerSpinImg.sprite = powerValSprite[0];
        }

        LeanTween.cancel (powerSpinImg.rectTransform);
        powerSpinImg.color = new Color (255, 255, 255, 255);

        powerSpinImg.gameObject.SetActive (false);
        LeanTween.scale (powerSpinImg.GetComponent<RectTransform> (), new Vector3 (0.4f, 0.4f, 0.4f), 0.3f);
        LeanTween.moveLocal (powerSpinImg.gameObject, new Vector3 (0.0f, -40f, 0.0f), 0.3f);
    }
    /// <summary>
    /// The particle object was instantiated separately, so it is destroyed together with the wheel.
    /// </summary>
    private void OnDestroy ()
    {
        Debug.Log ("wheel ps destroyed");
        if (coinPS != null)
        {
            Destroy (coinPS.gameObject);
        }
    }
}
