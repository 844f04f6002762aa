// The shared code's view of a game whose code is not in this repository: only the members it names, no game logic.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// GameJoker, GameJoker16C and Game52C declare the same set of members on top of Game.
/// </summary>
public class GameJoker : Game
{
    /// <summary>
    /// The new modifier hides Game's Result. Code holding a Game reference sees the base member;
    /// code holding a GameJoker sees this Transform.
    /// </summary>
    public new Transform Result;
    public Transform chipHighlight;
    public Sprite betSprite;
    public Sprite normalSprite;
    /// <summary>
    /// Both are SpinWheelnew wheels. startRotation turns a wheel to minus degreesPerNumber times
    /// the digit, plus extra whole turns, so digit 7 at 36° rests at -252°.
    /// </summary>
    public SpinWheelnew spinScriptCS0;
    public SpinWheelnew spinScriptCS1;
    public GameObject spinWheelCtrl0;
    public GameObject spinWheelCtrl1;
    public bool FirstGame;

    public void ClearGroupButtonValue() { }
    public void EnableScoreAnim() { }
    public void SwitchSpritePlayWin(bool enable) { }
    public void UpdateTotalBalanceGroup() { }
}

public class GameJoker16C : Game
{
    public new Transform Result;
    public Transform chipHighlight;
    public Sprite betSprite;
    public Sprite normalSprite;
    public SpinWheelnew spinScriptCS0;
    public SpinWheelnew spinScriptCS1;
    public GameObject spinWheelCtrl0;
    public GameObject spinWheelCtrl1;
    public bool FirstGame;

    public void ClearGroupButtonValue() { }
    public void EnableScoreAnim() { }
    public void SwitchSpritePlayWin(bool enable) { }
    public void UpdateTotalBalanceGroup() { }
}

public class Game52C : Game
{
    public new Transform Result;
    public Transform chipHighlight;
    public Sprite betSprite;
    public Sprite normalSprite;
    public SpinWheelnew spinScriptCS0;
    public SpinWheelnew spinScriptCS1;
    public GameObject spinWheelCtrl0;
    public GameObject spinWheelCtrl1;
    public bool FirstGame;

    public void ClearGroupButtonValue() { }
    public void EnableScoreAnim() { }
    public void SwitchSpritePlayWin(bool enable) { }
    public void UpdateTotalBalanceGroup() { }
}

public class GameR : Game
{
    /// <summary>
    /// Hides Game's spinScriptCS with a roulette-wheel type, so the roulette wheel can only be
    /// reached through a GameR-typed reference.
    /// </summary>
    public new SpinWheelRoulette spinScriptCS;
    public GameObject[] BetButtons;
    public GameObject betChipPrefab;
    public GameObject winMarker;
    public Transform buttonContainer;
    public Transform leftButtonContainer;
    public Transform midButtonContainer;
    public Transform rightButtonContainer;
    public Transform chipHightLight;
    public Image powerspinImage;
    public Image winNumberI;
    public Sprite[] powerSpinImages;
    public Sprite[] winImages;
    public string[] redButtonID;
    public string[] blackButtonID;
    public bool startG;

    public void SetChipHighLightPos(Transform button) { }
    public void SplitIndicatorTxtUpdate(string split) { }
}

/// <summary>
/// BetButton, Button52C, ButtonConnecter, ButtonJJ, GroupButtonJJ and ButtonSTW share the same
/// three calls, each taking a chip amount for update and for undo.
/// </summary>
public class BetButton : MonoBehaviour
{
    public void valueUpdates(int chip) { }
    public void OnUndo(int chip) { }
    public void clear() { }
}

public class Button52C : MonoBehaviour
{
    public string seat;

    public void valueUpdates(int chip) { }
    public void OnUndo(int chip) { }
    public void clear() { }
}

public class ButtonConnecter : MonoBehaviour
{
    /// <summary>
    /// There are twelve values. _groupBetTypes picks one of them for each button.
    /// </summary>
    public enum GroupBetType { R1, R2, R3, C1, C2, C3, FH, SH, ODD, EVEN, RED, BLACK }

    public GroupBetType _groupBetTypes;
    public string[] ConnectButtons;
    public string seat;

    public void valueUpdates(int chip) { }
    public void OnUndo(int chip) { }
    public void clear() { }
}

public class ButtonJJ : MonoBehaviour
{
    public string seat;
    /// <summary>
    /// Initialised on creation, so the list is not null unless something assigns it again.
    /// </summary>
    public List<string> parentName = new List<string>();
    public int groupBetCount;
    public bool lastbetGroup;

    public void valueUpdates(int chip) { }
    public void OnUndo(int chip) { }
    public void clear() { }
    public void clearPlay(bool enable) { }
}

public class GroupButtonJJ : MonoBehaviour
{
    public string seat;
    public string[] ConnectButtons;
    /// <summary>
    /// Both lists start empty rather than null.
    /// </summary>
    public List<int> childBetValue = new List<int>();
    public List<int> chipValueHistory = new List<int>();
    public int GroupbetCount;

    public void valueUpdates(int chip) { }
    public void OnUndo(int chip) { }
    public void clear() { }
    public void clearPlay(bool enable) { }
}

public class HighLightJJ : MonoBehaviour
{
    public GameObject HighLightBG;
    public GameObject frame;

    public void PlayHighlightAnim() { }
    public void Reset() { }
}

public class SpinWheelRoulette : MonoBehaviour
{
    public int temp;

    /// <summary>
    /// Has the same signature as SpinWheelnew.startRotationImmediate, which sets the final angle at
    /// once instead of tweening to it.
    /// </summary>
    public void startRotationImmediate(string number, int wheel) { }
}

/// <summary>
/// Wheel52C and WheelJJ declare an identical start and stop pair, each keyed by the number string.
/// </summary>
public class Wheel52C : MonoBehaviour
{
    public void StartCenterWheelRotation(string number) { }
    public void StopCenterWheelRotation(string number) { }
}

public class WheelJJ : MonoBehaviour
{
    public void StartCenterWheelRotation(string number) { }
    public void StopCenterWheelRotation(string number) { }
}

public class WheelR1 : MonoBehaviour
{
    /// <summary>
    /// Unlike the other wheels' start calls, this one also takes an int power value alongside the
    /// number.
    /// </summary>
    public void SpinWheelSeq1(string number, int power) { }
    public void StopWheelSpin() { }
    public void ResetWheel() { }
}
