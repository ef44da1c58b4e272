namespace SoulcraftArena.UI.InGame
{
    /// <summary>
    /// Button indices of IngameFullScreenPage (0 back, 1 left, 2 centre, 3 confirm), as the ints
    /// that AddButtonAction takes.
    /// </summary>
    public static class ButtonPosition
    {
        public const int Confirm = 3;
    }
}
