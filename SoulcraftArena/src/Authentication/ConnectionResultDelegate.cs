namespace SoulcraftArena.Authentication
{
    /// <summary>
    /// Delegate for Google connection results
    /// </summary>
    public delegate void ConnectionResultDelegate();
}
