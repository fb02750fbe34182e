namespace SnakeColorRun
{
    public enum ItemType
    {
        // nothing placed
        None,
        // a ColorFood
        Food,
        // a ColorBlock
        Block,
        // an unbreakable block, never placed in two neighbouring lanes of a row
        Line,
    }
}
