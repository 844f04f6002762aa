/*
 * Drives the center wheel's animations and the power spin indicator image, and plays a coin
 * particle burst. Awake builds the coin particle system under centerWheel and starts the idle
 * "DoubleChance" clip. StartCenterWheelRotation clears firstRun, which stops ShowPowerModeOnReset
 * from replaying that idle clip later. ShowPowerModeOnSpin restores the indicator to full size,
 * height and opacity and shows it only in bonus play with the power mode on, while
 * ScalePowerModeOnSpin shrinks and lowers it. ShowPowerModeOnSpin, ShowPowerModeAfterSpin and
 * ScalePowerModeOnSpin cancel tweens on the image before changing it.
 */
using UnityEngine;
using UnityEngine.UI;
using static GlobalConstants;
using Galnevio;

public class WheelDC : MonoBehaviour
{

    public GameObject centerWheel;
    public Sprite[] powerValSprite;
    public Image powerSpinImg;

    public GameObject coinPSPrefab;
    public ParticleSystem coinPS { get; set; }
    public bool firstRun;
    private void Awake()
    {
        firstRun = true;
        Animator wheelAnim = centerWheel.GetComponent<Animator>();

        // The coin particle system is a separate instance made from the prefab. It stays hidden
        // until ThrowCoins and is destroyed in OnDestroy.
        coinPS = Instantiate(coinPSPrefab).GetComponent<ParticleSystem>();
        coinPS.gameObject.SetActive(false);

        // It is parented to centerWheel at its origin and scaled to 0.66, so it follows the wheel.
        coinPS.transform.SetParent(centerWheel.transform);
        coinPS.transform.localPosition = new Vector3(0, 0, 0);
        coinPS.transform.localScale = new Vector3(0.66f, 0.66f, 0.66f);
        wheelAnim.Play("DoubleChance");

    }

    public void StartCenterWheelRotation(string clip)
    {
        firstRun = false;
        centerWheel.SetActive(true);
        Animator wheelAnim = centerWheel.GetComponent<Animator>();
        // A cross-fade of duration 0 switches to the clip at once.
        wheelAnim.CrossFade(clip, 0);
    }

    public void StopCenterWheelRotation(string clip)
    {
        Animator wheelAnim = centerWheel.GetComponent<Animator>();
        wheelAnim.CrossFade(clip, 0);
    }

    public void Reset()
    {
    }

    private bool previousPowerSpin;
    private int previousPowerValue;
    public void CancelTweens()
    {
        powerSpinImg.gameObject.SetActive(false);
        // Stops any tween on the wheel's first child image and fades that image to transparent
        // over 0.3 s.
        Image bgHud = centerWheel.transform.GetChild(0).GetComponent<Image>();
        LeanTween.cancel(bgHud.GetComponent<RectTransform>());
        LeanTween.alpha(bgHud.GetComponent<RectTransform>(), 0, 0.3f);
    }

    public void ThrowCoins()
    {
        coinPS.gameObject.SetActive(true);
        coinPS.Play();

        AudioManager.Instance.PlayEffects(Effects.COIN_ANIMATION);
    }

    public void ShowPowerModeBeforeSpin(int powerSpinValue, bool powerSpinMode)
    {
        // Only hides the indicator when the power mode is off; it never shows it.
        if (!powerSpinMode)
        {
            powerSpinImg.gameObject.SetActive(false);
        }
    }

    public void ShowPowerModeAfterSpin(int powerSpinValue, bool powerSpinMode)
    {

        
        LeanTween.cancel(powerSpinImg.GetComponent<RectTransform>());
        LeanTween.cancel(UIManager.Instance.GetResultTxt().gameObject);

        // With playerBonus set, the image reappears fully opaque only when the power mode is on,
        // and the result text is shown and centred. Without it, the image is hidden.
        if (Galnevio.GameController.Instance.playerBonus)
        {
            if (powerSpinMode)
            {
                powerSpinImg.gameObject.SetActive(true);
                powerSpinImg.color = new Color32(255, 255, 255, 255);
            }
            UIManager.Instance.GetResultTxt().gameObject.SetActive(true);// center result text will be on the place of power val image
            UIManager.Instance.GetResultTxt().transform.localPosition = new Vector3(0f, 0f, 0f);

        }
        else
        {
            powerSpinImg.gameObject.SetActive(false);
            UIManager.Instance.GetResultTxt().transform.localPosition = new Vector3(0f, 0f, 0f);

        }


    }

    public void ShowPowerModeOnReset(int powerSpinValue, bool powerSpinMode)
    {
        coinPS.gameObject.SetActive(false);
        // The idle clip restarts only before the first spin since Awake; after
        // StartCenterWheelRotation, the wheel's animator is left as it is.
        if (!firstRun) return;
        Animator wheelAnim = centerWheel.GetComponent<Animator>();
        wheelAnim.Play("DoubleChance");
       
    }

    public void ShowPowerModeOnSpin(int powerSpinValue, bool powerSpinMode)
    {
        previousPowerSpin = powerSpinMode;
        previousPowerValue = powerSpinValue;

        LeanTween.cancel(powerSpinImg.rectTransform);
        powerSpinImg.gameObject.SetActive(false);
        powerSpinImg.color = new Color32(255, 255, 255, 255);

        LeanTween.cancel(UIManager.Instance.GetResultTxt().gameObject);

        if (Galnevio.GameController.Instance.playerBonus)
        {
            UIManager.Instance.GetResultTxt().transform.localPosition = new Vector3(0f, 0f, 0f);
        }
        else
        {
            UIManager.Instance.GetResultTxt().transform.localPosition = new Vector3(0f, 0f, 0f);

        }

        if (powerSpinMode)
        {
            // powerValSprite is indexed from 0 while values count from 1. Value 3 uses sprite 2,
            // and both 0 and 1 use sprite 0.
            powerSpinImg.sprite = powerValSprite[powerSpinValue == 0 ? 0 : powerSpinValue - 1];
        }
        else
        {
            powerSpinImg.sprite = powerValSprite[0];
        }

        // Undoes ScalePowerModeOnSpin's shrink to 0.4 and drop to y −40, bringing the image back
        // to full size, centre height and full opacity over 0.1 s.
        LeanTween.scale(powerSpinImg.rectTransform, new Vector3(1f, 1f, 1f), 0.1f);
        LeanTween.moveLocalY(powerSpinImg.gameObject, 0f, 0.1f);
        LeanTween.alpha(powerSpinImg.gameObject, 1f, 0.1f);
        // The image stays visible only in bonus play with the power mode on; otherwise it remains
        // hidden.
        if (Galnevio.GameController.Instance.playerBonus)
        {
            if (powerSpinMode)
            {
                powerSpinImg.gameObject.SetActive(true);

            }
        }
        else
        {
            powerSpinImg.gameObject.SetActive(false);

        }
    }

    public void ScalePowerModeOnSpin(int powerSpinValue, bool powerSpinMode)
    {
        LeanTween.cancel(powerSpinImg.rectTransform);

        powerSpinImg.color = new Color(255, 255, 255, 255);

        if (powerSpinMode)
        {
            powerSpinImg.sprite = powerValSprite[powerSpinValue == 0 ? 0 : powerSpinValue - 1];
        }
        else
        {
            powerSpinImg.sprite = powerValSprite[0];
        }

        // Shrinks the indicator to 0.4 and moves it to (0, −40, 0) over 0.3 s. When the move ends,
        // any tween still on the image is cancelled.
        LeanTween.scale(powerSpinImg.GetComponent<RectTransform>(), new Vector3(0.4f, 0.4f, 0.4f), 0.3f);
        LeanTween.moveLocal(powerSpinImg.gameObject, new Vector3(0f, -40f, 0f), 0.3f).setOnComplete(() =>
        {
            LeanTween.cancel(powerSpinImg.GetComponent<RectTransform>());
        });
    }

    private void OnDestroy()
    {
        Debug.Log("wheel ps destroyed");
        // coinPS was created by Awake, so it is destroyed along with this component.
        if (coinPS != null) Destroy(coinPS.gameObject);
    }
}
