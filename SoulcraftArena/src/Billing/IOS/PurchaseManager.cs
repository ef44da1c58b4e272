/*
 * Drives purchases on iOS through the shared command-queue base class, so each handler below runs
 * on that class's worker thread. OnPurchase asks BillingServiceIOS to buy the product's package by
 * its "pack<Id>" string and, only if the request is accepted, caches the product id, native price
 * id and dollar price. OnConsumePurchase later reads the cached product id and then runs the
 * server step directly. Progress and failures reach the UI as commands posted to
 * Program.RootScene, and JsonReceipt and JsonResponse are serializable shapes for a receipt and a
 * status-plus-receipt reply.
 */
using System;
using System.Collections.Generic;
using Delta.Utilities.Helpers;
using SoulcraftArena.Billing.Android;
using SoulcraftArena.Billing.Shop;
using SoulcraftArena.UI.Scenes;

namespace SoulcraftArena.Billing.IOS
{
    /// <summary>
    /// Timestamps stay as strings, including the millisecond variants, so no date parsing happens
    /// on this type.
    /// </summary>
    [Serializable]
    public class JsonReceipt
    {
        public int quantity;
        public string product_id;
        public string transaction_id;
        public string purchase_date;
        public string purchase_date_ms;
        public string original_transaction_id;
        public string original_purchase_date;
        public string original_purchase_date_ms;
        public string bid;
    }

    [Serializable]
    public class JsonResponse
    {
        /// <summary>
        /// Returned by server
        /// </summary>
        public int status;
        /// <summary>
        /// Returned by xml
        /// </summary>
        public JsonReceipt receipt;
    }

    public class PurchaseManagerIOS : PurchaseManager<RawPurchase>
    {
        private BillingServiceIOS billingService;

        /// <summary>
        /// Written only by OnPurchase when the billing service accepts a request; OnConsumePurchase
        /// reads cachedProductId, which is 0 until a purchase has been accepted.
        /// </summary>
        private int cachedProductId;
        private int cachedNativePriceId;
        private double cachedNativeDollarPrice;

        public PurchaseManagerIOS()
        {
            billingService = new BillingServiceIOS();
            if (billingService.CheckBillingSupported())
                Log.Info("Billing supported!");
            else
                Log.Info("Billing not supported/can not connect");
        }

        protected override void OnPurchase(Product product)
        {
            // A product with NativePriceId 3 resolves to the package whose PackageId is "pack3",
            // and that string is what the billing service receives.
            NativePricePackage pack = Program.RootScene.ProductManager.GetNativePricePackage(product.NativePriceId);
            if (billingService.PurchaseProduct(pack.PackageId))
            {
                cachedProductId = product.Id;
                cachedNativePriceId = product.NativePriceId;
                cachedNativeDollarPrice = pack.DollarPrice;
            }
            else
            {
                // A rejected request is reported straight to the UI rather than queued as
                // PurchaseCommands.PurchaseFailed.
                Program.RootScene.AddCommand(new Delta.Utilities.Helpers.Threading.Command<UIMessage>(UIMessage.PurchaseFailed));

            }
        }

        /// <summary>
        /// Ignores generalCheck and always reports that no unconsumed purchase exists, posting the
        /// status message before the result.
        /// </summary>
        protected override void OnCheckPurchases(bool generalCheck)
        {
            Program.RootScene.AddCommand(new Delta.Utilities.Helpers.Threading.Command<UIMessage>(UIMessage.StatusCheckPurchases));
            Program.RootScene.AddCommand(new Delta.Utilities.Helpers.Threading.Command<UIMessage>(UIMessage.NoUnconsumedPurchaseAvailable));
        }

        protected override void OnConsumePurchase()
        {
            Program.RootScene.AddCommand(new Delta.Utilities.Helpers.Threading.Command<UIMessage>(UIMessage.StatusConsumingPurchase));
            Product p = Program.RootScene.ProductManager.GetProduct(cachedProductId);
            Program.RootScene.AddCommand(new Delta.Utilities.Helpers.Threading.CommandOne<UIMessage, Product>(UIMessage.StatusConsumingPurchasePackage, p));
            // Called directly, not enqueued, so the server step runs in the same pass of the
            // worker thread.
            OnProcessPurchaseOnServer();
        }

        protected override void OnProcessPurchaseOnServer()
        {
            Program.RootScene.AddCommand(new Delta.Utilities.Helpers.Threading.Command<UIMessage>(UIMessage.StatusProcessingPurchaseOnServer));

            if (!Program.RootScene.CheckOnlineState(false))
            { // An user who didn't login to the server should not be able to purchase a product
                Log.Info("OnProcessPurchaseOnServer: Could not login to Server");
                Program.RootScene.AddCommand(new Delta.Utilities.Helpers.Threading.Command<UIMessage>(UIMessage.ProcessOnServerLoginFailed));
                return;
            }
        }

        protected override void OnGetAvailablePurchases()
        {
            List<string> productIds = new List<string>();

            foreach (NativePricePackage package in Program.RootScene.ProductManager.GetNativePrices())
            {
                // Only packages whose Id is one of these six values are collected; for example Id
                // 3 adds "pack3" while Id 5 is skipped.
                if ((package.Id == 3) ||
                    (package.Id == 6) ||
                    (package.Id == 8) ||
                    (package.Id == 4) ||
                    (package.Id == 2) ||
                    (package.Id == 7)
                    )
                {
                    productIds.Add(package.PackageId);
                }
            }
        }

        protected override void OnPurchaseAbort()
        {
            base.OnPurchaseAbort();
        }

        public override void Dispose()
        {
            base.Dispose();
        }


    }
}
