// The shared code's view of a game whose code is not in this repository: only the members it names, no game logic.
using UnityEngine;

namespace SOLRIVAN
{
    public class GameJoker : Game
    {
        public Transform chipHighlight;

        public void UpdateTotalBalanceGroup() { }
    }

    public class HighLightJJ : MonoBehaviour
    {
        public void Reset() { }
    }
}
