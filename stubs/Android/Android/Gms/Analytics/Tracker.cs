// Stand-in for Google Analytics for Android (Xamarin.GooglePlayServices.Analytics): hits are built as real
// parameter maps and logged; nothing is sent anywhere.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Android.Gms.Analytics
{
	public class Tracker : Java.Lang.Object
	{
		string screenName;

		public void SetScreenName(string screenName) { this.screenName = screenName; }

		public void Send(IDictionary<string, string> parameters)
		{
			var hit = new Dictionary<string, string>(parameters);
			if (screenName != null)
			{
				hit["&cd"] = screenName;
			}
			Android.Util.Log.Debug("GAv4", string.Join(", ", hit.Select(pair => pair.Key + "=" + pair.Value)));
		}
	}
}

namespace Android.Gms.Analytics.HitBuilders
{
	public class ScreenViewBuilder
	{
		public IDictionary<string, string> Build() { return new Dictionary<string, string> { { "&t", "screenview" } }; }
	}

	public class TransactionBuilder
	{
		readonly Dictionary<string, string> hit = new Dictionary<string, string> { { "&t", "transaction" } };

		public TransactionBuilder SetTransactionId(string transactionId) { return Set("&ti", transactionId); }
		public TransactionBuilder SetAffiliation(string affiliation) { return Set("&ta", affiliation); }
		public TransactionBuilder SetRevenue(double revenue) { return Set("&tr", revenue.ToString(CultureInfo.InvariantCulture)); }
		public TransactionBuilder SetTax(double tax) { return Set("&tt", tax.ToString(CultureInfo.InvariantCulture)); }
		public TransactionBuilder SetShipping(double shipping) { return Set("&ts", shipping.ToString(CultureInfo.InvariantCulture)); }
		public IDictionary<string, string> Build() { return new Dictionary<string, string>(hit); }

		TransactionBuilder Set(string key, string value)
		{
			hit[key] = value;
			return this;
		}
	}
}
