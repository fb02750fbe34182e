namespace SnakeColorRun
{
    public enum GameMode
    {
        Breaker,
        Survivor,
    }
}
