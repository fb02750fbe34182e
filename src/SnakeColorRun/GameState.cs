/*
 * The game-play states; each gets running times and item weights in GamePlayConfig.
 */
namespace SnakeColorRun
{
    public enum GameState
    {
        Normal,
        Barrier,
        PreTunel,
        Tunnel,
        PosTunnel,
    }
}
