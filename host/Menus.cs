namespace Host
{
    /// <summary>
    /// Scene data of the menu screens: garage, level map and market.
    /// </summary>
    public static class Menus
    {
        public static void Fill(GameController game)
        {
        }
    }
}
