/*
 * Starts a browser-based purchase and then watches for its completion from a background thread.
 * Purchase builds a JSON purchase draft, posts it with HTTP Basic credentials to get an access
 * token, opens the payment page with that token, and then polls GetPurchases every three seconds
 * until a purchase shows up or the wait is cancelled. The outcome goes back as a command to the
 * purchase manager registered for PurchaseServices.Caldato. GetPurchases and ConsumePurchase
 * exchange raw binary bodies with the game backend. isPolling and purchaseCanceled are shared
 * between the calling thread, the polling thread and CancelPurchase.
 */
using Delta.Engine;
using Delta.Rendering.Windows;
using Delta.Utilities.Authentication;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Networking;
using Delta.Utilities.Helpers.Threading;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using SoulcraftArena.UI.Scenes;
using Command = Delta.Utilities.Helpers.Threading.Command<SoulcraftArena.UI.Scenes.UIMessage>;
using Delta.Utilities.Tracker;


namespace SoulcraftArena.Billing.Caldato
{
    /// <summary>
    /// Holds the token read from the token endpoint's JSON reply; the empty default lets Purchase
    /// treat a reply without a token as a failure.
    /// </summary>
    [Serializable]
    public class CaldatoTokenResponse
    {
        public string token;

        public CaldatoTokenResponse()
        {
            token = "";
        }
    }

    public class CaldatoBillingService
    {
        /// <summary>
        /// The token is appended as-is as the value of the access_token query parameter.
        /// </summary>
        private const string CaldatoPlayStationUrl = "https://secure.caldato.com/paystation2/?access_token=";
        private const string GetPurchasesUrl = "http://www.game-backend.example/caldato/getpurchases.ashx";
        private const string ConsumePurchaseUrl = "http://www.game-backend.example/caldato/consumepurchase.ashx";

        /// <summary>
        /// The three values are set once in the constructor; projectId is spliced into the draft
        /// JSON without quotes, so it must be numeric text for the body to stay valid JSON.
        /// </summary>
        private string merchantId;
        private string merchantApiKey;
        private string projectId;

        /// <summary>
        /// True from the moment Purchase opens the payment page until the polling loop ends; while
        /// it is true, Purchase refuses to start again.
        /// </summary>
        private bool isPolling;
        /// <summary>
        /// Only CancelPurchase sets this; the polling thread reads it after the loop ends to decide
        /// whether to send PurchaseCanceled.
        /// </summary>
        private bool purchaseCanceled;

        public CaldatoBillingService(string merchantId, string merchantApiKey, string projectId)
        {
            this.merchantId = merchantId;
            this.merchantApiKey = merchantApiKey;
            this.projectId = projectId;
            this.isPolling = false;
        }



        /// <summary>
        /// Returns true once the payment page is opened and polling has started, and false if a
        /// poll is already running or no token came back. For example, userId 42, sku "gold" and
        /// productId 7 give user.id.value "42", external_id "7" and one item with sku "gold" and
        /// amount 1.
        /// </summary>
        public bool Purchase(long userId, string sku, int productId)
        {
            if (isPolling)
            {
                return false;
            }

            // userId and productId go in as JSON strings, while projectId goes in as a bare
            // number; the tabs are only whitespace between tokens.
            string purchaseDraftData =
               "{" +
               "\t\t\"user\": {" +
               "\t\t\t\t\"id\": {" +
               "\t\t\t\t\t\t\"value\": \"" + userId + "\"," +
               "\t\t\t\t\t\t\"hidden\": true" +
               "\t\t\t\t}" +
               "\t\t}," +
               "\t\t\"settings\": {" +
               "\t\t\t\t\"project_id\": " + projectId + "," +
               "\t\t\t\t\"external_id\": \"" + productId + "\"" +
               "\t\t}," +
               "\t\t\"purchase\": {" +
               "\t\t\t\t\"virtual_items\": {" +
               "\t\t\t\t\t\t\"items\": [" +
               "\t\t\t\t\t\t\t\t{" +
               "\t\t\t\t\t\t\t\t\t\t\"sku\": \"" + sku + "\"," +
               "\t\t\t\t\t\t\t\t\t\t\"amount\": 1," +
               "\t\t\t\t\t\t\t\t\t\t\"hidden\": false" +
               "\t\t\t\t\t\t\t\t}" +
               "\t\t\t\t\t\t]" +
               "\t\t\t\t}" +
               "\t\t}}";

            // HTTP Basic scheme: the text "merchantId:merchantApiKey" is UTF-8 encoded and then
            // Base64 encoded.
            var authKey = merchantId + ":" + merchantApiKey;
            var authKeyBytes = Encoding.UTF8.GetBytes(authKey);
            var base64Auth = Convert.ToBase64String(authKeyBytes);

            // The token endpoint path includes the merchant id, which is also the user part of the
            // Basic credentials.
            HttpWebRequest webreq = (HttpWebRequest)WebRequest.Create("https://api.caldato.com/merchant/merchants/" + merchantId + "/token");
            webreq.Method = "POST";
            webreq.Accept = "application/json";
            webreq.ContentType = "application/json";
            webreq.ContentLength = purchaseDraftData.Length;
            webreq.Headers.Add(HttpRequestHeader.Authorization, "Basic " + base64Auth);

            // The body is written and the request stream is disposed before GetResponse, so the
            // draft is fully sent before the reply is read.
            using (StreamWriter requestWriter = new StreamWriter(webreq.GetRequestStream()))
            {
                requestWriter.Write(purchaseDraftData);
                requestWriter.Flush();
            }

            // Stays empty on a non-OK status, a WebException or a null deserialization result, and
            // any of these makes Purchase return false below.
            string token = "";
            try
            {
                using (HttpWebResponse webresponse = (HttpWebResponse)webreq.GetResponse())
                {
                    if (webresponse.StatusCode == HttpStatusCode.OK)
                    {
                        using (StreamReader responseReader = new StreamReader(webresponse.GetResponseStream()))
                        {
                            string res = responseReader.ReadToEnd();

                            CaldatoTokenResponse d = JsonHelper.Deserialize<CaldatoTokenResponse>(res);
                            if (d != null)
                            {
                                token = d.token;
                            }
                        }
                    }
                }
            }
            catch (WebException)
            {
            }

            if (String.IsNullOrEmpty(token))
            {
                return false;
            }

            // From here the user pays outside the game, and completion is only detected by polling
            // the backend.
            Delta.Engine.Application.Window.OpenWebsite(CaldatoPlayStationUrl + token);

            // Set before the thread starts, so a second Purchase call made right away is already
            // refused.
            isPolling = true;

            // Each pass asks the backend for unconsumed purchases, and a non-empty list ends the
            // loop; otherwise the thread sleeps three seconds. After every pass, a closed wait
            // screen triggers CancelPurchase. For example, if the user closes the wait screen
            // mid-sleep, the next GetPurchases still runs, then the check cancels and the loop
            // exits.
            Thread pollingThread = new Thread(() =>
            {
                List<CaldatoPurchase> result = null;

                while (isPolling)
                {
                    result = GetPurchases(userId);

                    if (result.Count > 0)
                    {
                        isPolling = false;
                    }
                    else
                    {
                        Thread.Sleep(3000);
                    }

                    if (!Program.RootScene.IsWaitLockActive) //Check if Wait Screen was closed. If so, abort.
                    {
                        CancelPurchase();
                    }
                }

                // An empty or null result means the loop was stopped from outside; when that stop
                // came through CancelPurchase, no PurchaseCanceled command is sent.
                if (result == null || result.Count == 0)
                {
                    if (!purchaseCanceled)
                    {
                        IPurchaseManager m = Program.RootScene.GetPurchaseService(PurchaseServices.Caldato);
                        m.AddCommand(new Command<PurchaseCommands>(PurchaseCommands.PurchaseCanceled));
                    }
                }
                else 
                {
                    // Only the first returned purchase travels with PurchaseSuccess.
                    CaldatoPurchase caldatoPurchase = result[0];
                    IPurchaseManager m = Program.RootScene.GetPurchaseService(PurchaseServices.Caldato);
                    m.AddCommand(new CommandOne<PurchaseCommands, CaldatoPurchase>(PurchaseCommands.PurchaseSuccess, caldatoPurchase));
                }
                
            });
            // As a background thread, it does not keep the process alive when the application
            // exits.
            pollingThread.IsBackground = true;
            pollingThread.Start();
            return true;
        }

        /// <summary>
        /// The request body is the user id as an 8-byte Int64 from BinaryWriter. The reply is an
        /// Int32 count followed by that many CaldatoPurchase records. Any request failure or non-OK
        /// status returns whatever was read so far, and the list is never null.
        /// </summary>
        public List<CaldatoPurchase> GetPurchases(long userId)
        {
            //asp.net - C# Post byte array .NET client -> ASP server -> Uses Stream.Read  and not return enough data
            //http://stackoverflow.com/questions/8227401/c-post-byte-array-net-client-asp-server-uses-stream-read-and-not-return-enoug

            var results = new List<CaldatoPurchase>();
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(GetPurchasesUrl);
                request.Method = "POST";
                request.ContentType = "application/octet-stream";

                using (var writer = new BinaryWriter(request.GetRequestStream()))
                {
                    writer.Write(userId);
                    writer.Flush();
                }

                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (var reader = new BinaryReader(response.GetResponseStream()))
                        {
                            // The count comes from the server; zero or a negative count yields an
                            // empty list.
                            int n = reader.ReadInt32();
                            
                            for (int i = 0; i < n; i++)
                            {
                                // A truncated reply stops reading and keeps the records already
                                // parsed; any other per-record exception, such as a CheckData
                                // rejection, is logged and reading moves on to the next count.
                                try
                                {
                                    CaldatoPurchase p = new CaldatoPurchase();
                                    p.ReadFromStream(reader);
                                    results.Add(p);
                                }
                                catch (EndOfStreamException ex)
                                {
                                    Log.Info("GetPurchases: response ended before all CaldatoPurchases were read: " + ex.Message);
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    Log.Info("GetPurchases: got broken CaldatoPurchase: " + ex.Message);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }

            return results;
        }

        /// <summary>
        /// The body is the transaction id as Int64 followed by whatever tokenData.Save writes. The
        /// method returns true only for an OK reply, and any exception yields false.
        /// </summary>
        public bool ConsumePurchase(long transactionId, Delta.Utilities.Authentication.Authentication.EncryptedUserIdTokenData tokenData)
        {
            bool result = false;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(ConsumePurchaseUrl);
                request.Method = "POST";
                request.ContentType = "application/octet-stream";

                using (var writer = new BinaryWriter(request.GetRequestStream()))
                {
                    writer.Write(transactionId);
                    tokenData.Save(writer);
                    writer.Flush();
                }

                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        result = true;
                    }
                }
            }
            catch (Exception)
            {

            }

            return result;
        }

        /// <summary>
        /// Takes effect at the polling loop's next condition check, which may come only after the
        /// current sleep and backend call finish.
        /// </summary>
        public void CancelPurchase()
        {
            isPolling = false;
            purchaseCanceled = true;
        }

    }
}
