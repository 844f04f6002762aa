// The shared code's view of a game whose code is not in this repository: only the members it names, no game logic.
using UnityEngine;
using UnityEngine.UI;

namespace STW1
{
    public class GameSpin : Game
    {
        public GameObject chipHighLight;
    }

    public class HighlightSTW : MonoBehaviour
    {
        public GameObject HighLightBG;
        public GameObject frame;

        public void PlayHighlightAnim() { }
        public void StopHighlightAnim() { }
        public void Reset() { }
    }

    public class WheelSTW : MonoBehaviour
    {
        public Image powerSpinImg;
    }
}
