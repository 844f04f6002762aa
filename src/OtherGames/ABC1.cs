// The shared code's view of a game whose code is not in this repository: only the members it names, no game logic.
using UnityEngine;

namespace ABC1
{
    public class GameAB : Game
    {
    }

    public class GroupButtonAB : MonoBehaviour
    {
        public enum GroupBetType { SINGLE, SMALL, PERFECT, BIG, SPADE, HEART, CLUB, DIAMOND, RED, BLACK, ANDAR, BAHAR }

        public GroupBetType _groupBetTypes;
        public string[] connectButtons;
    }
}
