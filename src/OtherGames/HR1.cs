// The shared code's view of a game whose code is not in this repository: only the members it names, no game logic.
namespace HR1
{
    public class GameTez : Game
    {
    }
}
