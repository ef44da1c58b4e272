// Stand-in for the outside tracking service: events stay on this side and are only written to the log.
using Delta.Utilities.Helpers;

namespace Delta.Utilities.Tracker
{
	/// <summary>Tracks game events of the user in Config. The tracking service is not part of this build: every event is only written to the log.</summary>
	public class Tracker
	{
		#region Properties
		/// <summary>The tracker made by the last Create.</summary>
		public static Tracker Instance { get; private set; }

		public Config Config { get; private set; }
		#endregion

		#region Constructor
		private Tracker(Config setConfig)
		{
			Config = setConfig;
		}
		#endregion

		#region Methods
		public static void Create(Config config)
		{
			Instance = new Tracker(config);
		}

		/// <summary>Sets the user the following events are tracked for, e.g. after a login.</summary>
		public static void UpdateId(long userId)
		{
			Instance.Config.UserId = userId;
		}

		public void TrackEvent(TrackerEvents trackerEvent, int value1, int value2, int value3, int value4)
		{
			TrackEvent((int)trackerEvent, value1, value2, value3, value4);
		}

		/// <summary>Tracks an event (the game's event number) with up to four values.</summary>
		public void TrackEvent(int eventType, int value1, int value2, int value3, int value4)
		{
			Log.Info(LogCategory.General, 1, "Tracker event " + eventType + " (" + value1 + ", " + value2 + ", " + value3 + ", " + value4 +
				") user " + Config.UserId + ", version " + Config.Version + ", platform " + Config.Platform);
		}
		#endregion
	}
}
