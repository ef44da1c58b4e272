/*
 * UI messages for purchases. The order runs from a price response, through failure and cancel
 * outcomes and a server login failure, to the two finish results and four status messages.
 */
namespace SoulcraftArena.UI.Scenes
{
    public enum UIMessage
    {
        GoldPriceResponse,

        PurchaseFailed,
        PurchaseCanceled,
        NoPurchaseFound,
        NoUnconsumedPurchaseAvailable,
        ConsumeJsonParseFailed,
        ConsumeFailed,

        ProcessOnServerLoginFailed,

        PurchaseFinishedMaybeSuccessful,
        PurchaseFinishedSuccessful,

        StatusCheckPurchases,
        StatusConsumingPurchase,
        StatusConsumingPurchasePackage,
        StatusProcessingPurchaseOnServer
    }
}
