/*
 * Drives the purchase flow for this payment service. OnPurchase opens the browser payment through
 * CaldatoBillingService, and the success command from its polling thread leads to
 * OnPurchaseSuccess. From there the stages run in order: OnCheckPurchases fetches unconsumed
 * purchases, OnConsumePurchase parses one and marks it consumed at the backend, and
 * OnProcessPurchaseOnServer sends it to the game server and waits for verification. Each stage
 * reports progress and failure as UIMessage commands on the root scene. purchaseToConsume,
 * consumedPurchase and consumedProduct carry state from one stage to the next.
 */
using Delta.Utilities.Helpers.Threading;
using SoulcraftArena.UI.Scenes;
using SoulcraftArena.Authentication;
using SoulcraftArena.Billing.Shop;
using Command = Delta.Utilities.Helpers.Threading.Command<SoulcraftArena.UI.Scenes.UIMessage>;
using Delta.Utilities.Helpers;
using Delta.Utilities.Tracker;
using System.Collections.Generic;
using SoulcraftArena.Network;
using SoulcraftArena.Multiplayer;
using Delta.Engine;

namespace SoulcraftArena.Billing.Caldato
{
    public class PurchaseManagerCaldato:PurchaseManager<CaldatoPurchase>
    {

        /// <summary>
        /// Passed once to CaldatoBillingService in the constructor.
        /// </summary>
        private const string MerchantId = "YOUR_CALDATO_MERCHANT_ID";
        private const string MerchantApiKey = "YOUR_CALDATO_MERCHANT_API_KEY";
        private const string ProjectId = "YOUR_CALDATO_PROJECT_ID";

        private CaldatoBillingService billigService;

        /// <summary>
        /// Purchases left over after the first one is taken for consumption; each check consumes at
        /// most one.
        /// </summary>
        private List<CaldatoPurchase> unconsumedPurchases;
        private CaldatoPurchase purchaseToConsume;
        private CaldatoPurchase consumedPurchase;
        private Product consumedProduct;

        public PurchaseManagerCaldato()
        {
            billigService = new CaldatoBillingService(MerchantId, MerchantApiKey, ProjectId);
        }

        //Called by base.TickInternal()
        protected override void OnPurchase(Product product)
        {
			// The package id becomes the sku in the purchase draft, and product.Id becomes its
			// external_id; OnConsumePurchase later looks the product up by the external_id found
			// in the purchase JSON.
			NativePricePackage npp = Program.RootScene.ProductManager.GetNativePricePackage(product.NativePriceId);
			bool opened = billigService.Purchase(Authenticator.Instance.UserId, npp.PackageId, product.Id);

			// Purchase returns false when a poll is already running or no access token was
			// obtained.
			if (!opened) 
			{
				Program.RootScene.AddCommand(new Command(UIMessage.PurchaseFailed));
			}
        }

        protected override void OnPurchaseAbort()
        {
            // This also keeps the polling thread from sending PurchaseCanceled.
            billigService.CancelPurchase();
        }

        /// <summary>
        /// The passed purchase is not used; the backend list is read again and its first entry is
        /// consumed.
        /// </summary>
        protected override void OnPurchaseSuccess(CaldatoPurchase data)
        {
            OnCheckPurchases(false);
        }

        /// <summary>
        /// With no purchases found, a check tied to a purchase shows NoPurchaseFound, while a
        /// general check shows NoUnconsumedPurchaseAvailable; both end the flow there.
        /// </summary>
        protected override void OnCheckPurchases(bool generalCheck)
        {
            Program.RootScene.AddCommand(new Command(UIMessage.StatusCheckPurchases));

            unconsumedPurchases = billigService.GetPurchases(Authenticator.Instance.UserId);
            if (unconsumedPurchases.Count > 0)
            {
                // The purchase is taken out of the list before consuming, so the leftovers are
                // only those not yet attempted.
                purchaseToConsume = unconsumedPurchases[0];
                unconsumedPurchases.RemoveAt(0);
                OnConsumePurchase();
            }
            else
            {
                if (!generalCheck)
                {
                    Program.RootScene.AddCommand(new Command(UIMessage.NoPurchaseFound));
                    Log.Info("OnCheckPurchases: Show error, and allow to try again.");
                    return;
                }
                else
                {
                    Program.RootScene.AddCommand(new Command(UIMessage.NoUnconsumedPurchaseAvailable));
                }
            }

        }

        protected override void OnConsumePurchase()
        {
            Program.RootScene.AddCommand(new Command(UIMessage.StatusConsumingPurchase));

            // If parsing fails, purchaseToConsume stays set, so calling OnConsumePurchase again
            // works on the same purchase.
            var request = JsonHelper.Deserialize<global::Caldato.CaldatoRequest>(purchaseToConsume.JsonData);
            if (request == null)
            {
                Log.Info("OnConsumePurchase: JsonDeserialization failed! Retry!");
                Program.RootScene.AddCommand(new Command(UIMessage.ConsumeJsonParseFailed));
                return;
            }

            bool success = false;
            Product product = null;
            if (request.transaction != null)
            {
                int externalTransactionId = request.transaction.external_id;
                // A negative external id leaves success false and ends in ConsumeFailed without
                // contacting the backend.
                if (externalTransactionId >= 0)
                {
                    product = Program.RootScene.ProductManager.GetProduct(externalTransactionId);
                    Program.RootScene.AddCommand(new CommandOne<UIMessage, Product>(UIMessage.StatusConsumingPurchasePackage, product));
                    // Marks the purchase consumed at the backend using its transaction id and the
                    // signed-in user's authentication data.
                    success = billigService.ConsumePurchase(purchaseToConsume.TransactionId, Authenticator.Instance.AuthenticationData);
                }
            }

            if (success)
            {
                // purchaseToConsume is cleared only after a successful consume, so a later failure
                // on the game server cannot cause the same purchase to be consumed again.
                consumedPurchase = purchaseToConsume;

                consumedProduct = product;

                purchaseToConsume = null;
                OnProcessPurchaseOnServer();
            }
            else
            {
                Log.Info("OnConsumePurchase: Show error, and allow to try again.");
                Program.RootScene.AddCommand(new Command(UIMessage.ConsumeFailed));
            }
            

        }

        /// <summary>
        /// Needs a successful online check, then sends consumedPurchase and blocks the calling
        /// thread for up to twenty seconds for the server's answer. A login failure and a timeout
        /// both raise ProcessOnServerLoginFailed. A false result raises
        /// PurchaseFinishedMaybeSuccessful, because the backend consume has already happened by
        /// then.
        /// </summary>
        protected override void OnProcessPurchaseOnServer()
        {
            Program.RootScene.AddCommand(new Command(UIMessage.StatusProcessingPurchaseOnServer));

            if (!Program.RootScene.CheckOnlineState(false))
            {
                Log.Info("OnProcessPurchaseOnServer: Could not login to Server");
                Program.RootScene.AddCommand(new Command(UIMessage.ProcessOnServerLoginFailed));
                return;
            }

            UserData userData = new UserData(Tracker.Instance.Config.UserId, Tracker.Instance.Config.Version, 
                Tracker.Instance.Config.Platform, Program.RootScene.UserInfo.AccountLevel);
            SCClient client = Program.RootScene.NetworkClient;

            client.SendPurchaseCaldato(consumedPurchase, userData);
	        const int timeOutInSeconds = 20;
            //block to ensure that the purchase was processed by the server
            if (!client.BlockUntilPurchaseResponse(timeOutInSeconds)) //wait 20 seconds
            {
                Log.Warning("OnProcessPurchaseOnServer: Server timed out");
                Program.RootScene.AddCommand(new Command(UIMessage.ProcessOnServerLoginFailed));
                return;
            }

            bool result = client.GetProcessPurchaseResult();
            
            if (result)
            {
                Log.Info("OnProcessPurchaseOnServer: We have some verified purchase :)");
                Program.RootScene.AddCommand(new Command(UIMessage.PurchaseFinishedSuccessful));
            }
            else
            {
                Log.Info("OnProcessPurchaseOnServer: No verified purchase - duplicate or signature fail!");
                Program.RootScene.AddCommand(new Command(UIMessage.PurchaseFinishedMaybeSuccessful));
            }
            
        }
    }
}
