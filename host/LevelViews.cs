namespace Host
{
    /// <summary>
    /// Scene data of the level's screens and panels.
    /// </summary>
    public static class LevelViews
    {
        public static void Fill(GameController game)
        {
        }
    }
}
