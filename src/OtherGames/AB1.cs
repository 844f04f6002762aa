// The shared code's view of a game whose code is not in this repository: only the members it names, no game logic.
namespace AB1
{
    public class GameAB : Game
    {
    }
}
