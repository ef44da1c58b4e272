/*
 * Drives an Android in-app purchase through the steps of the base purchase manager. It opens the
 * store screen, re-reads the unconsumed purchases, consumes one, then has the game server verify
 * and credit it. Each step is an override that posts status or error UIMessage commands to the
 * root scene, so a failed step can be shown and retried. Steps hand state to each other through
 * fields: OnCheckPurchases sets purchaseToConsume before OnConsumePurchase reads it, and
 * consumedPurchase and consumedProduct are set before OnProcessPurchaseOnServer runs. The price id
 * and dollar price cached by OnPurchase feed the revenue tracking sent after a verified server
 * result.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Gms.Analytics;
using Android.Gms.Analytics.HitBuilders;
using Delta.Platforms.MonoDroid;
using Delta.Platforms.MonoDroid.Analytics;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Threading;
using SoulcraftArena.Billing.Shop;
using SoulcraftArena.Network;
using SoulcraftArena.UI.Scenes;

namespace SoulcraftArena.Billing.Android
{
    /// <summary>
    /// Purchase manager on android.
    /// </summary>
    /// This class serves as a simple mediator, handling all the tasks
    /// neccessary to setup and complete a in-application purchase. The steps
    /// are separted by the underlying statemachine and can be retaken at any point
    /// if something went wrong along the way.
    public class PurchaseManagerAndroid : PurchaseManager<RawPurchase>
    {
        /// <summary>
        /// Owns the connection to the billing service, which Dispose unbinds.
        /// </summary>
        private BillingService billingService;

        /// <summary>
        /// Unconsumed purchases from the last check. The first is moved to purchaseToConsume and
        /// the rest remain here.
        /// </summary>
        private List<RawPurchase> unconsumedPurchases;
        /// <summary>
        /// The purchase waiting to be consumed. It stays set after a failed consume so that step
        /// can be retried.
        /// </summary>
        private RawPurchase purchaseToConsume;
        /// <summary>
        /// The consumed purchase whose signature and data are sent to the server.
        /// </summary>
        private RawPurchase consumedPurchase;
        private Product consumedProduct;

        /// <summary>
        /// Native price id and dollar price of the last purchase whose store screen opened, used
        /// for revenue tracking.
        /// </summary>
        private int cachedNativePriceId;
        private double cachedNativeDollarPrice;
        /// <summary>
        /// The price id last sent to the tracker. It starts at -1, so a later purchase with the
        /// same price id as the last tracked one is not tracked again.
        /// </summary>
        private int lastNativePriceId = -1;

        /// <summary>
        /// Initializes a new instance of the <see cref="SoulcraftArena.Billing.Android.PurchaseManagerAndroid"/> class.
        /// </summary>
        /// <param name="context">Context.</param>
        public PurchaseManagerAndroid(Context context)
            : base()
        {
            billingService = new BillingService(context);
            // The callback runs once the service is bound and only logs when billing is
            // unsupported.
            billingService.Connect(() =>
                {
                    if(!billingService.IsBillingSupported())
                    {
                        Log.Info("Billing NOT suported!");
                    }
                }
                );
        }

        /// <summary>
        /// Gets the payload to send to the billing server.
        /// </summary>
        /// <returns>The payload.</returns>
        /// <param name="productId">Product identifier.</param>
        public static string GetPayload(int productId)
        {
            // Ties the purchase to a game product: product 42 gives "42_" followed by 16 random
            // characters, which ParsePayload later reads back as 42.
            return productId.ToString() + "_" + RandomHelper.CreateRandomString(16);
        }

        /// <summary>
        /// Parses the payload and returns the SoulcraftArena product id.
        /// </summary>
        /// <returns>The identifier.  -1 if failed.</returns>
        /// <param name="payload">Payload to parse.</param>
        public static int ParsePayload(string payload)
        {
            // Everything before the first underscore is parsed as an int: "42_x" gives 42, while
            // "abc" or "_x" give -1, and a null payload throws.
            var index = payload.IndexOf("_");
            if(index >= 0)
            {
                var test = payload.Substring(0, index);
                var test2 = -1;
                if(int.TryParse(test, out test2))
                {
                    return test2;
                }
            }
            return -1;
        }

        /// <summary>
        /// Triggers the purchase.
        /// </summary>
        /// <param name="product">Product.</param>
        protected override void OnPurchase(Product product)
        {
            string payload = PurchaseManagerAndroid.GetPayload(product.Id);
            // The store is asked for the native price package's PackageId. The game product id
            // travels only inside the payload.
            var nativePricePackage = Program.RootScene.ProductManager.GetNativePricePackage(product.NativePriceId);
            //Trigger android in-application purchase popup.
            if(!billingService.Purchase(nativePricePackage.PackageId, payload))
            {
                // The launch failed, so the UI gets PurchaseFailed right away and no price data is
                // cached.
                Program.RootScene.AddCommand(new Command<UIMessage>(UIMessage.PurchaseFailed));
            }
            else
            {
                // Cached only when the store screen opened, for tracking once the server confirms
                // the purchase.
                cachedNativePriceId = product.NativePriceId;
                cachedNativeDollarPrice = nativePricePackage.DollarPrice;
            }
        }

        /// <summary>
        /// Do not process purchase with InApplicationPurchaseData string.
        /// Get purchases on server, fetch and process them there.
        /// </summary>
        /// <param name="data">Data.</param>
        protected override void OnPurchaseSuccess(RawPurchase data)
        {
            // The RawPurchase from the screen result is ignored. The purchase is re-read from the
            // service's owned list, and false makes finding none show as an error.
            OnCheckPurchases(false);
        }

        /// <summary>
        /// Check and return all unconsumed purchases.
        /// </summary>
        protected override void OnCheckPurchases(bool generalCheck)
        {
            Program.RootScene.AddCommand(new Command<UIMessage>(UIMessage.StatusCheckPurchases));
            // A null continuation token asks for the first page of owned items.
            unconsumedPurchases = billingService.GetPurchases(null);
            if(unconsumedPurchases.Count > 0)
            {
                // Only one purchase is handled per pass, taken from the front of the list.
                purchaseToConsume = unconsumedPurchases[0];
                unconsumedPurchases.RemoveAt(0);
                OnConsumePurchase();
            }
            else
            {
                // After a purchase (false), an empty list is an error. A general check (true) just
                // reports that nothing is pending.
                if(!generalCheck)
                {
                    Program.RootScene.AddCommand(new Command<UIMessage>(UIMessage.NoPurchaseFound));
                    Log.Info("OnCheckPurchases: Show error, and allow to try again.");
                }
                else
                {
                    Program.RootScene.AddCommand(new Command<UIMessage>(UIMessage.NoUnconsumedPurchaseAvailable));
                }
            }
        }

        /// <summary>
        /// Consumes the recieved purchase.
        /// </summary>
        protected override void OnConsumePurchase()
        {
            Program.RootScene.AddCommand(new Command<UIMessage>(UIMessage.StatusConsumingPurchase));
            // Requires purchaseToConsume to be set. Its PurchaseInformation is the purchase JSON
            // that holds the token and developer payload.
            var apiResponse = JsonHelper.Deserialize<JsonVerifiedPurchase>(purchaseToConsume.PurchaseInformation);
            if(apiResponse == null)
            {
                Log.Info("OnConsumePurchase: JsonDeserialization failed! Retry!");
                Program.RootScene.AddCommand(new Command<UIMessage>(UIMessage.ConsumeJsonParseFailed));
                return;
            }
            //Just for informational reasons. Parse payload to sc productId
            var productId = ParsePayload(apiResponse.developerPayload);
            // The product comes from the payload and is used only for the status message. A
            // payload that fails to parse gives id -1.
            var product = Program.RootScene.ProductManager.GetProduct(productId);

            Program.RootScene.AddCommand(new CommandOne<UIMessage, Product>(UIMessage.StatusConsumingPurchasePackage, product));
            // On failure, purchaseToConsume stays set so the consume can be retried.
            if(billingService.ConsumePurchase(apiResponse.purchaseToken))
            {
                consumedPurchase = purchaseToConsume;
                consumedProduct = product;
                // Cleared here because from now on the server step works from consumedPurchase.
                purchaseToConsume = null;
                OnProcessPurchaseOnServer();
            }
            else
            {
                Log.Info("OnConsumePurchase: Show error, and allow to try again.");
                Program.RootScene.AddCommand(new Command<UIMessage>(UIMessage.ConsumeFailed));
            }
        }

        /// <summary>
        /// Processes the purchase on server.
        /// </summary>
        protected override void OnProcessPurchaseOnServer()
        {
            Program.RootScene.AddCommand(new Command<UIMessage>(UIMessage.StatusProcessingPurchaseOnServer));
            // Requires a server connection. Without one, the purchase stays in consumedPurchase
            // and this step can be retried.
            if(!Program.RootScene.CheckOnlineState(false))
            {
                Log.Info("OnProcessPurchaseOnServer: Could not login to Server");
                Program.RootScene.AddCommand(new Command<UIMessage>(UIMessage.ProcessOnServerLoginFailed));
                return;
            }

            SCClient networkClient = Program.RootScene.NetworkClient;
            // The server receives the raw signature and purchase JSON plus tracking info, and does
            // the verification itself.
            networkClient.SendPurchaseAndroid(consumedPurchase.Signature, consumedPurchase.PurchaseInformation,
                Program.RootScene.TrackingInfo);

            // Blocks this thread for up to 32 seconds waiting for the server's reply. A timeout is
            // reported the same way as a login failure.
            if(!networkClient.BlockUntilPurchaseResponse(32.0f))
            {
                Log.Warning("OnProcessPurchaseOnServer: Server timed out");
                Program.RootScene.AddCommand(new Command<UIMessage>(UIMessage.ProcessOnServerLoginFailed));
                return;
            }
            // False covers a duplicate submission or a failed signature check, which is reported
            // as maybe successful.
            if(networkClient.GetProcessPurchaseResult())
            {
                Log.Info("OnProcessPurchaseOnServer: We have some verified purchase :)");
                Program.RootScene.AddCommand(new Command<UIMessage>(UIMessage.PurchaseFinishedSuccessful));

                try
                {
                    // Skips tracking when this price id was the last one tracked, so buying the
                    // same package twice in a row sends one transaction.
                    if((cachedNativePriceId == lastNativePriceId))
                    {
                        return;
                    }
                    lastNativePriceId = cachedNativePriceId;
                    Tracker tracker = MonoDroidActivity.Current.GetTracker(TrackerName.EcommerceTracker);
                    // The transaction id joins the native price id, the user id and the current
                    // UTC tick count, so repeated purchases get distinct ids.
                    IDictionary<String,String> transactionParameter = (new TransactionBuilder())
                        .SetTransactionId(cachedNativePriceId + "_" + Program.RootScene.TrackingInfo.UserId 
                                          + "_" + DateTime.UtcNow.Ticks)
                    .SetAffiliation("Android")
                    .SetRevenue(cachedNativeDollarPrice)
                    .SetTax(0)
                    .SetShipping(1.51)
                    .Build();
                    
                    // Copies the built hit parameters into a new string dictionary for the
                    // tracker.
                    Dictionary<String,String> data = new Dictionary<String,String>();
                    foreach(string str in transactionParameter.Keys)
                    {
                        data.Add(str.ToString(), transactionParameter[str].ToString());
                    }
                    
                    tracker.Send(data);
                    
                }
                catch(Exception exception)
                {
                    // Tracking errors are only logged, because the purchase has already been
                    // reported as finished.
                    Log.Warning("Failed to send google tracker info: " + exception);
                }
            }
            else
            {
                Log.Info("OnProcessPurchaseOnServer: No verified purchase - duplicate or signature fail!");
                Program.RootScene.AddCommand(new Command<UIMessage>(UIMessage.PurchaseFinishedMaybeSuccessful));
            }
        }

        /// <summary>
        /// Gets the available purchases from Billing Service and updates 
        /// product manager.
        /// </summary>
        protected override void OnGetAvailablePurchases()
        {
            // Queries the store with every native price package id and posts one GoldPriceResponse
            // per returned SKU with its store price string. If the service is not connected,
            // nothing is posted.
            List<string> productIdList = new List<string>();
            foreach(NativePricePackage nativePrice in Program.RootScene.ProductManager.GetNativePrices())
            {
                productIdList.Add(nativePrice.PackageId);
            }

            List<JsonSkuDetails> possiblePurchases = billingService.GetSkuDetails(productIdList);
            foreach(var purchase in possiblePurchases)
            {
                Program.RootScene.AddCommand(new CommandTwo<UIMessage, string, string>(UIMessage.GoldPriceResponse, purchase.productId, purchase.price));
            }
        }

        public override void Dispose()
        {
            // Base cleanup runs first, then the billing service is unbound.
            base.Dispose();
            billingService.Disconnect();
        }
    }
}
