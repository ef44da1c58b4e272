/*
 * Provides two Steam helpers. SteamPurchase carries one purchase request with its session ticket
 * and writes or reads it in a fixed binary layout. SteamWebApi fetches a profile's XML over HTTP
 * and returns its avatarMedium value.
 */
using System;
using System.IO;
using System.Net;
using SoulcraftArena.Billing.Shop;
using Delta.Utilities.Xml;

namespace SoulcraftArena.Billing.Steam
{
    /// <summary>
    /// Steam purchase.
    /// </summary>
    public class SteamPurchase
    {
        public SteamPurchase()
        {
        }

        /// <summary>
        /// Error starts as an empty string because BinaryWriter throws on a null string. The
        /// parameterless constructor leaves it null, so Error and Language need values before
        /// WriteToStream.
        /// </summary>
        public SteamPurchase(long userId, ulong steamId, byte[] steamSessionTicket, string language, int productId, int nativePriceId, ulong orderId)
        {
            UserId = userId;
            SteamId = steamId;
            SteamSessionTicket = steamSessionTicket;
            Language = language;
            ProductId = productId;
            NativePriceId = nativePriceId;
            OrderId = orderId;
            Error = "";
        }

        public long UserId
        {
            get;
            private set;
        }

        public ulong SteamId
        {
            get;
            private set;
        }

        public byte[] SteamSessionTicket
        {
            get;
            private set;
        }

        public string Language
        {
            get;
            private set;
        }

        public int ProductId
        {
            get;
            private set;
        }

        public int NativePriceId
        {
            get;
            private set;
        }

        public ulong OrderId
        {
            get;
            private set;
        }

        /// <summary>
        /// Neither constructor sets TransId, so it stays 0 until assigned.
        /// </summary>
        public ulong TransId
        {
            get;
            set;
        }

        public string Error
        {
            get;
            set;
        }

        /// <summary>
        /// Field order here is the wire format and must match ReadFromStream exactly. Strings get
        /// BinaryWriter's length prefix.
        /// </summary>
        public void WriteToStream(BinaryWriter writer)
        {
            writer.Write(UserId);
            writer.Write(SteamId);
            // Always writes exactly 1024 ticket bytes: a longer ticket is cut off and a shorter
            // array throws.
            writer.Write(SteamSessionTicket, 0, 1024);
            writer.Write(Language);
            writer.Write(ProductId);
            writer.Write(NativePriceId);
            writer.Write(OrderId);
            writer.Write(TransId);
            writer.Write(Error);
        }

        public void ReadFromStream(BinaryReader reader)
        {
            UserId = reader.ReadInt64();
            SteamId = reader.ReadUInt64();
            // Reads a fixed 1024 bytes. If the stream ends early the array comes back shorter and
            // the reads after it fail.
            SteamSessionTicket = reader.ReadBytes(1024);
            Language = reader.ReadString();
            ProductId = reader.ReadInt32();
            NativePriceId = reader.ReadInt32();
            OrderId = reader.ReadUInt64();
            TransId = reader.ReadUInt64();
            Error = reader.ReadString();
        }
    }
    /// <summary>
    /// Steam web API
    /// </summary>
    public class SteamWebApi
    {
        /// <summary>
        /// Downloads the profile's XML view and returns the text of its avatarMedium element. A
        /// failed request throws.
        /// </summary>
        public static string GetSteamProfileUrl(string steamUserId)
        {
            return XmlNode.
                LoadSnippet(GetHttpResponse("http://steamcommunity.com/profiles/" + steamUserId + "/?xml=1")).
                    GetChild("avatarMedium").
                    Value;
        }

        private static string GetHttpResponse(string url)
        {
            using(HttpWebResponse resp = (HttpWebResponse)((HttpWebRequest)HttpWebRequest.Create(url)).GetResponse())
            {
                // GetResponse already throws WebException for error statuses, so this check
                // catches any other reply that is not 200.
                if(resp.StatusCode != HttpStatusCode.OK)
                {
                    throw new Exception("Failed to get result from url: " + url);
                }
                using(var responseStream = resp.GetResponseStream())
                {
                    using(var streamReader = new StreamReader(responseStream))
                    {
                        return streamReader.ReadToEnd();
                    }
                }
            }
        }
    }
}
