// Stand-in for the outside gold database: expenses stay on this side, written to the log and the tracker.
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Networking;
using Delta.Utilities.Tracker;
using SoulcraftArena.Tracking;

namespace SoulcraftArena.Multiplayer
{
	/// <summary>
	/// Records the gold players spend during a match on the game server. The gold database is not
	/// part of this build, so each expense goes to the tracker as a BuyForGold event.
	/// </summary>
	public class GoldDatabaseUpdater
	{
		public void AddExpense(long userId, int gold, TrackingMainCategory category, UserData trackingData, ClientData client)
		{
			Log.Info("Gold expense of user " + userId + ": " + gold + " (" + category + ")");
			if (Tracker.Instance != null)
			{
				Tracker.Instance.TrackEvent((int)TrackingEventType.BuyForGold, gold, (int)category, 0, 0);
			}
		}
	}
}
