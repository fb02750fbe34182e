namespace SnakeColorRun
{
    public enum GameMode
    {
        // the default; saved scores keep the mode as a number
        Breaker,
        Survivor,
    }
}
