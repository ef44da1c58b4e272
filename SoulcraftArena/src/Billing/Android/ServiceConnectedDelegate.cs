namespace SoulcraftArena.Billing.Android
{
    /// <summary>
    /// Fires when a Service Connection was established
    /// </summary>
    public delegate void ServiceConnectedDelegate();
}
