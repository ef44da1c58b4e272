namespace SoulcraftArena.UI.Buttons
{
    /// <summary>
    /// Index of a button in a page's ButtonBar (left, left middle, right).
    /// </summary>
    public enum ActionButtonType
    {
        Neutral = 0,
        NeutralNoBack2 = 2,
        Special = 2
    }
}
