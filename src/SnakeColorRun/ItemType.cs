namespace SnakeColorRun
{
    public enum ItemType
    {
        None,
        Food,
        Block,
        Line,
    }
}
