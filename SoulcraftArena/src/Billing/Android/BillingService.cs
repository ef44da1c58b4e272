/*
 * Talks to the Play Store's in-app billing service by binding to it and then sending raw Binder
 * transactions, with each parcel built by hand in the argument order the remote interface expects.
 * Connect binds the service, and OnServiceConnected stores the IBinder in remote. Every query
 * method returns its failure value while remote is null. IsBillingSupported, GetSkuDetails,
 * GetPurchases and ConsumePurchase are blocking request-and-reply calls, while Purchase only opens
 * the store's purchase screen. That screen's outcome comes back through the activity-result
 * delegate set in the constructor, and HandleActivityResult turns it into a command for the
 * default purchase service.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Delta.Platforms.MonoDroid;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Threading;
using Java.Lang;

namespace SoulcraftArena.Billing.Android
{
    //Disable warning for override equal, since its not neccessary right now.
#pragma warning disable 0661

    /// <summary>
    /// Implementation of the Google BillingV3 for Soulcraft Arena.
    /// </summary>
    public class BillingService : Java.Lang.Object, IServiceConnection
    {
        /// <summary>
        /// Request codes for purchase screens cycle within 500..1000, and HandleActivityResult
        /// ignores any activity result outside this range, so other activities must use codes
        /// outside it.
        /// </summary>
        private const int MinBillingRequestCode = 500;
        private const int MaxBillingRequestCode = 1000;
        private const string Descriptor = "com.android.vending.billing.IInAppBillingService";
        /// <summary>
        /// The binder dispatches on these numbers alone, so each must match the AIDL numbering of
        /// the remote method, which starts at 1 for the first method.
        /// </summary>
        private const int TransactionIsBillingSupported = 1;
        private const int TransactionGetSkuDetails = 2;
        private const int TransactionGetBuyIntent = 3;
        private const int TransactionGetPurchases = 4;
        private const int TransactionConsumePurchase = 5;
        private const string ServiceBind = "com.android.vending.billing.InAppBillingService.BIND";
        /// <summary>
        /// The billing API version is written as the first argument of every call.
        /// </summary>
        private const int ApiVersion = 3;
        /// <summary>
        /// The item type written into calls that take one, so only in-app items are queried or
        /// bought.
        /// </summary>
        private const string PurchaseType = "inapp";
        private const string PackageName = "de.welvofen.soulcraftarena";
        /// <summary>
        /// Keys read from the Bundles and Intents the service returns, or written into the Bundle
        /// sent to it.
        /// </summary>
        private const string ResponseCodeKey = "RESPONSE_CODE";
        private const string BuyIntentKey = "BUY_INTENT";
        private const string InappPurchaseDataKey = "INAPP_PURCHASE_DATA";
        private const string InappDataSignatureKey = "INAPP_DATA_SIGNATURE";
        private const string ItemIdListKey = "ITEM_ID_LIST";
        private const string DetailsListKey = "DETAILS_LIST";
        private const string InappPurchaseItemListKey = "INAPP_PURCHASE_ITEM_LIST";
        private const string InappPurchaseDataListKey = "INAPP_PURCHASE_DATA_LIST";
        private const string InappDataSignatureListKey = "INAPP_DATA_SIGNATURE_LIST";
        private const string InappContinuationTokenKey = "INAPP_CONTINUATION_TOKEN";


        private Context context;
        /// <summary>
        /// The connected service's binder. It is null before a connection and after Disconnect or
        /// OnServiceDisconnected, and each call method checks it first.
        /// </summary>
        private IBinder remote;
        /// <summary>
        /// The last request code used for a purchase screen. Purchase advances it before each
        /// launch.
        /// </summary>
        private int requestCode;

        /// <summary>
        /// Callback set by Connect and run once the connection is established.
        /// </summary>
        private ServiceConnectedDelegate onExternalServiceConnected;

        /// <summary>
        /// Initializes a new instance of the <see cref="SoulcraftArena.Billing.Android.BillingService"/> class.
        /// This method registers a activity result delegate to handle the results.
        /// </summary>
        /// <param name="context">Context.</param>
        public BillingService(Context context)
        {
            this.context = context;
            remote = null;
            requestCode = MinBillingRequestCode;
            // Installs HandleActivityResult as the activity's result handler. This is a single
            // static slot, so a second BillingService replaces the first one's handler.
            MonoDroidActivity.OnHandleActivityResult = HandleActivityResult;
        }

        /// <summary>
        /// Connect to In-App billing service on Android. Return false
        /// if Billing service is not supported on device.
        /// </summary>
        public bool Connect(ServiceConnectedDelegate connectedDelegate)
        {
            // Stored before BindService so it is already in place when OnServiceConnected runs.
            onExternalServiceConnected = connectedDelegate;
            // Create intent to bind to Google Play Store's billing service
            Intent i = new Intent(ServiceBind);
            // Limiting the intent to the store package makes the bind reach only that app's
            // billing service.
            i.SetPackage("com.android.vending");

            // Try to bind to service; if it fails just return a failure.
            // We need to include BIND_AUTO_CREATE otherwise we cannot bind
            // to the Market App's InAppBillingService!
            return context.BindService(i, this, Bind.AutoCreate);
        }

        /// <summary>
        /// Disconnect from the in-app billing service
        /// </summary>
        public void Disconnect()
        {
            // Unbinds only when a connection was made. A second call does nothing because remote
            // is cleared below.
            if(remote != null)
            {
                if(context != null)
                {
                    context.UnbindService(this);
                }
                remote = null;
            }
        }

        // This is called when we have established our connection with the service
        public void OnServiceConnected(ComponentName name, IBinder service)
        {
            // From here on, the call methods can transact with the service.
            remote = service;

            if(onExternalServiceConnected != null)
            {
                onExternalServiceConnected();
            }
        }

        // This is called when our connection has been destroyed
        public void OnServiceDisconnected(ComponentName name)
        {
            // The system calls this when the service process goes away. Later calls return their
            // not-connected result until OnServiceConnected runs again.
            remote = null;
        }

        /// <summary>
        /// Asks the service whether in-app items are supported for this package and API version. It
        /// returns true only when the reply code is 0, and false when unconnected, on a nonzero
        /// code or on any exception.
        /// </summary>
        public bool IsBillingSupported()
        {
            if(remote == null)
            {
                Log.Info("IsBillingSupported: BillingService not connected!");
                return false;
            }
            try
            {
                int response;
                // Parcels come from a pool, and the finally block below returns both even when
                // Transact or ReadException throws.
                Parcel dataParcel = Parcel.Obtain();
                Parcel replyParcel = Parcel.Obtain();
                try
                {
                    // Write order is the remote method's argument order: interface token, API
                    // version, package name, item type.
                    dataParcel.WriteInterfaceToken(Descriptor);
                    dataParcel.WriteInt(ApiVersion);
                    dataParcel.WriteString(PackageName);
                    dataParcel.WriteString(PurchaseType);
                    // Flag 0 makes this a blocking two-way call that waits for the reply parcel.
                    remote.Transact(TransactionIsBillingSupported, dataParcel, replyParcel, 0);
                    // Rethrows an exception the service wrote into the reply, and the outer catch
                    // turns it into false.
                    replyParcel.ReadException();
                    // The first integer of the reply is the service's response code.
                    response = replyParcel.ReadInt();
                }
                finally
                {
                    replyParcel.Recycle();
                    dataParcel.Recycle();
                }

                if(response != 0)
                {
                    Log.Info("IsBillingSupported failed: Code: " + response);
                    return false;
                }
                return true;
            }
            catch(System.Exception e)
            {
                Log.Info("IsBillingSupported exception: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Gets the sku details.
        /// </summary>
        /// <returns>The sku details. Returns an empty list if call fails.</returns>
        /// <param name="productIdList">Products to check for.</param>
        public List<JsonSkuDetails> GetSkuDetails(List<string> productIdList)
        {
            // Empty result list, returned unchanged on every failure path so callers never get
            // null.
            List<JsonSkuDetails> purchases = new List<JsonSkuDetails>();
            if(remote == null)
            {
                Log.Info("GetSkuDetails: BillingService not connected!");
                return purchases;
            }
            Bundle query = new Bundle();
            // The product ids travel in a Bundle under ITEM_ID_LIST, as this call expects.
            query.PutStringArrayList(ItemIdListKey, productIdList);

            Bundle response;
            Parcel dataParcel = Parcel.Obtain();
            Parcel replyParcel = Parcel.Obtain();

            try
            {
                try
                {
                    dataParcel.WriteInterfaceToken(Descriptor);
                    dataParcel.WriteInt(ApiVersion);
                    dataParcel.WriteString(PackageName);
                    dataParcel.WriteString(PurchaseType);
                    if(query != null)
                    {
                        // Nullable parcelable convention: 1 says a Bundle follows, and 0 would
                        // mean null.
                        dataParcel.WriteInt(1);
                        query.WriteToParcel(dataParcel, 0);
                    }
                    else
                    {
                        dataParcel.WriteInt(0);
                    }
                    remote.Transact(TransactionGetSkuDetails, dataParcel, replyParcel, 0);
                    replyParcel.ReadException();
                    // The reply uses the same convention: a nonzero marker means a Bundle follows
                    // and is read from the rest of the parcel.
                    if(replyParcel.ReadInt() != 0)
                    {
                        response = (Bundle)Bundle.Creator.CreateFromParcel(replyParcel);
                    }
                    else
                    {
                        response = null;
                    }
                }
                finally
                {
                    replyParcel.Recycle();
                    dataParcel.Recycle();
                }

                if(response == null)
                {
                    Log.Info("GetSkuDetails: Could not get Purchases!");
                    return purchases;
                }

                // A missing RESPONSE_CODE reads as -1, which is handled like any other code that
                // is not Ok.
                int code = response.GetInt(ResponseCodeKey, -1);
                if(code != (int)ResponseCode.Ok)
                {
                    Log.Info("GetSkuDetails: Could not get Purchases: " + (ResponseCode)code);
                    return purchases;
                }

                // Each entry is a JSON string for one product, and entries that deserialize to
                // null are skipped. A missing list throws in the loop and ends in the catch, which
                // returns an empty list.
                IList<string> responseSkuDetails = response.GetStringArrayList(DetailsListKey);
                foreach(string responseSkuDetail in responseSkuDetails)
                {
                    var jsonSkuDetails = JsonHelper.Deserialize<JsonSkuDetails>(responseSkuDetail);
                    if(jsonSkuDetails != null)
                    {
                        purchases.Add(jsonSkuDetails);
                    }
                }
            }
            catch(System.Exception e)
            {
                Log.Info("GetSkuDetails exception: " + e.Message);
            }

            return purchases;
        }

        /// <summary>
        /// Triggers the purchase or returns false.
        /// </summary>
        /// This method triggers the onscreen in-app purchase popup on android.
        /// The result is processed with the MonoDroidActivity.OnHandleActivityResult delegate,
        /// which must be registered on instantiation of the BillingService.
        /// The result is then processed with the HandleActivityResult method.
        /// <returns><c>true</c>, if purchase was triggered, <c>false</c> otherwise.</returns>
        /// <param name="sku">Sku.</param>
        /// <param name="developerPayload">Some random string.</param>
        public bool Purchase(string sku, string developerPayload)
        {
            if(remote == null)
            {
                Log.Info("Purchase: BillingService not connected!");
                return false;
            }
            try
            {
                Parcel dataParcel = Parcel.Obtain();
                Parcel replyParcel = Parcel.Obtain();
                Bundle buyIntentBundle=null;
                try
                {
                    dataParcel.WriteInterfaceToken(Descriptor);
                    dataParcel.WriteInt(ApiVersion);
                    dataParcel.WriteString(PackageName);
                    // Argument order for the buy-intent call is version, package, SKU, item type,
                    // then developer payload.
                    dataParcel.WriteString(sku);
                    dataParcel.WriteString(PurchaseType);
                    dataParcel.WriteString(developerPayload);
                    remote.Transact(TransactionGetBuyIntent, dataParcel, replyParcel, 0);
                    replyParcel.ReadException();
                    if(replyParcel.ReadInt() != 0)
                    {
                        buyIntentBundle = (Bundle)Bundle.Creator.CreateFromParcel(replyParcel);
                    }
                }
                finally
                {
                    replyParcel.Recycle();
                    dataParcel.Recycle();
                }

                if(buyIntentBundle == null)
                {
                    Log.Info("Purchase: Could not get Intent!");
                    return false;
                }

                // BUY_INTENT is only present when RESPONSE_CODE is Ok, so the code is checked
                // first.
                int billingResult = buyIntentBundle.GetInt(ResponseCodeKey, -1);
                if(billingResult != (int)ResponseCode.Ok)
                {
                    Log.Info("Purchase: Could not get Intent: " + (ResponseCode)billingResult);
                    return false;
                }

                var pendingIntent = buyIntentBundle.GetParcelable(BuyIntentKey) as PendingIntent;
                if(pendingIntent == null)
                {
                    Log.Info("Purchase: Could not get Intent! Intent null!");
                    return false;
                }

                // Advance and wrap the request code. Starting at 500, the first purchase uses 501.
                // After 1000, the next increment gives 1001, which resets to 500, so every code
                // stays inside the range HandleActivityResult accepts.
                requestCode += 1;
                if(requestCode > MaxBillingRequestCode)
                {
                    requestCode = MinBillingRequestCode;
                }
                // Cleared before the store's purchase screen takes over the foreground.
                MonoDroidActivity.KillOnHomePress = false;
                // Opens the store screen with an empty fill-in Intent. Its result arrives later
                // through HandleActivityResult with this request code.
                MonoDroidActivity.Current.
                StartIntentSenderForResult(pendingIntent.IntentSender,
                                    requestCode,
                                    new Intent(),
                                    0,
                                    0,
                                    0);
            }
            catch(System.Exception e)
            {
                Log.Info("Purchase exception: " + e.Message);
                return false;
            }
            // True only means the screen was started, not that anything was bought.
            return true;
        }

        /// <summary>
        /// Turns the purchase screen's result into one purchase-service command: PurchaseSuccess
        /// carrying a RawPurchase, PurchaseCanceled, or PurchaseFailed.
        /// </summary>
        private void HandleActivityResult(int requestCode, Result resultCode, Intent data)
        {
            //If we do not have a purchase request, just return.
            if(requestCode < MinBillingRequestCode
                || requestCode > MaxBillingRequestCode)
            {
                return;
            }
            // Without a result Intent there are no codes to inspect, so this is reported as a
            // failure.
            if(data == null)
            {
                Log.Info("HandleActivityResult: data is null!");
                Program.RootScene.GetPurchaseService(PurchaseServices.Default).AddCommand(new Command<PurchaseCommands>(PurchaseCommands.PurchaseFailed));
                return;
            }

            // Success needs both the activity result and the RESPONSE_CODE extra to be Ok. A
            // missing extra reads as -1.
            int billingResult = data.GetIntExtra(ResponseCodeKey, -1);
            if(billingResult != (int)ResponseCode.Ok || resultCode != Result.Ok)
            {
                //Purchase failed ^^
                if(resultCode == Result.Ok)
                {
                    Log.Info("HandleActivityResult: Purchase failed: " + (ResponseCode)billingResult);
                }
                else
                {
                    Log.Info("HandleActivityResult: Intent failed! IntentCode: " + resultCode + " InappCode: " + (ResponseCode)billingResult);
                    //If intent failed, the according BillingResultCode is pretty useless.
                    //We have do do the full work ourselves.
                    if(resultCode == Result.Canceled)
                    {
                        //Waiting until maybe some other states are relevant...
                        switch((ResponseCode)billingResult)
                        {
                            // Example: the user backs out of the screen, so resultCode is Canceled
                            // and the code is UserCanceled, which gives PurchaseCanceled. Canceled
                            // with any other code falls through to PurchaseFailed.
                            case ResponseCode.UserCanceled:
                            case ResponseCode.ItemAlreadyOwned:
                                Program.RootScene.GetPurchaseService(PurchaseServices.Default).AddCommand(new Command<PurchaseCommands>(PurchaseCommands.PurchaseCanceled));
                                return;
                        }
                    }
                }
                Program.RootScene.GetPurchaseService(PurchaseServices.Default).AddCommand(new Command<PurchaseCommands>(PurchaseCommands.PurchaseFailed));
                return;
            }

            // The purchase JSON and its signature come from the result extras. Both are null if
            // the extras are absent.
            var purchaseData = data.GetStringExtra(InappPurchaseDataKey);
            var purchaseSignature = data.GetStringExtra(InappDataSignatureKey);

            // The SKU is not read from the result, so the RawPurchase carries the fixed product id
            // "unknown".
            Program.RootScene.GetPurchaseService(PurchaseServices.Default).
                AddCommand(new CommandOne<PurchaseCommands, RawPurchase>(PurchaseCommands.PurchaseSuccess, new RawPurchase("unknown", purchaseData, purchaseSignature)));
        }

        /// <summary>
        /// Lists owned, unconsumed in-app items as RawPurchase entries, passing the continuation
        /// token on to the service. Any failure returns the entries gathered so far, which is often
        /// an empty list.
        /// </summary>
        public List<RawPurchase> GetPurchases(string continuationToken)
        {
            List<RawPurchase> purchases = new List<RawPurchase>();
            if(remote == null)
            {
                Log.Info("GetPurchases: BillingService not connected!");
                return purchases;
            }
            try
            {
                Parcel dataParcel = Parcel.Obtain();
                Parcel parcelReply = Parcel.Obtain();
                Bundle response = null;
                try
                {
                    dataParcel.WriteInterfaceToken(Descriptor);
                    dataParcel.WriteInt(ApiVersion);
                    dataParcel.WriteString(PackageName);
                    dataParcel.WriteString(PurchaseType);
                    dataParcel.WriteString(continuationToken);
                    remote.Transact(TransactionGetPurchases, dataParcel, parcelReply, 0);
                    parcelReply.ReadException();
                    if(parcelReply.ReadInt() != 0)
                    {
                        response = (Bundle)Bundle.Creator.CreateFromParcel(parcelReply);
                    }
                }
                finally
                {
                    parcelReply.Recycle();
                    dataParcel.Recycle();
                }

                if(response == null)
                {
                    Log.Info("GetPurchases: Could not get Purchases!");
                    return purchases;
                }

                int code = response.GetInt(ResponseCodeKey, -1);
                if(code != (int)ResponseCode.Ok)
                {
                    Log.Info("GetPurchases: Could not get Purchases: " + (ResponseCode)code);
                    return purchases;
                }

                IList<string> ownedSkus = response.GetStringArrayList(InappPurchaseItemListKey);
                IList<string> purchaseDataList = response.GetStringArrayList(InappPurchaseDataListKey);
                IList<string> signatureList = response.GetStringArrayList(InappDataSignatureListKey);

                // The three lists are matched by index, so entry i of the SKU, data and signature
                // lists forms one purchase. A shorter SKU or signature list throws, and the catch
                // returns the entries added before that.
                for(int i = 0; i < purchaseDataList.Count; ++i)
                {
                    purchases.Add(new RawPurchase(ownedSkus[i], purchaseDataList[i], signatureList[i]));
                }
            }
            catch(System.Exception e)
            {
                Log.Info("Purchase exception: " + e.Message);
            }
            return purchases;
        }

        /// <summary>
        /// Consumes the purchase.
        /// </summary>
        /// <returns><c>true</c>, if in application item was consumed, <c>false</c> otherwise.</returns>
        /// <param name="purchaseToken">Purchase token.</param>
        public bool ConsumePurchase(string purchaseToken)
        {
            if(remote == null)
            {
                Log.Info("ConsumePurchase: BillingService not connected!");
                return false;
            }
            try
            {
                Parcel dataParcel = Parcel.Obtain();
                Parcel replyParcel = Parcel.Obtain();
                int response;
                try
                {
                    dataParcel.WriteInterfaceToken(Descriptor);
                    dataParcel.WriteInt(ApiVersion);
                    dataParcel.WriteString(PackageName);
                    // Consume takes no item type: the API version, the package name, then the
                    // purchase token taken from the purchase JSON.
                    dataParcel.WriteString(purchaseToken);
                    remote.Transact(TransactionConsumePurchase, dataParcel, replyParcel, 0);
                    replyParcel.ReadException();
                    response = replyParcel.ReadInt();
                }
                finally
                {
                    replyParcel.Recycle();
                    dataParcel.Recycle();
                }

                // The reply integer is the response code, and only 0 counts as consumed.
                if(response != 0)
                {
                    Log.Info("ConsumePurchase: Could not consume purchase: " + (ResponseCode)response);
                    return false;
                }
            }
            catch(System.Exception e)
            {
                Log.Info("ConsumePurchase exception: " + e.Message);
                return false;
            }
            return true;
        }
    }
}
