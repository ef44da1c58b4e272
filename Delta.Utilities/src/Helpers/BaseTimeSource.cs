namespace Delta.Utilities.Helpers
{
	/// <summary>Base of the timers: keeps the elapsed time since start, updated by Update.</summary>
	public abstract class BaseTimeSource
	{
		#region Properties
		/// <summary>Milliseconds elapsed at the last Update.</summary>
		public long ElapsedMilliseconds { get; protected set; }

		/// <summary>Whole seconds elapsed at the last Update.</summary>
		public int ElapsedSeconds { get; protected set; }

		/// <summary>ElapsedMilliseconds of the Update before.</summary>
		public long LastMilliseconds { get; protected set; }

		/// <summary>ElapsedSeconds of the Update before.</summary>
		public int LastSeconds { get; protected set; }
		#endregion

		#region Methods
		/// <summary>Updates the elapsed time and returns the seconds passed since the last Update.</summary>
		public abstract float Update();

		/// <summary>Returns the exact milliseconds since start.</summary>
		public abstract long GetExactTotalMilliseconds();

		/// <summary>Returns the exact seconds since start.</summary>
		public abstract float GetExactTotalTimeInSecondsToday();

		/// <summary>Puts the exact time since start (seconds.milliseconds) in front of the message.</summary>
		public string ToTimeString(char separator, string message)
		{
			long milliseconds = GetExactTotalMilliseconds();
			return (milliseconds / 1000) + "." + (milliseconds % 1000).ToString("000") + separator + message;
		}
		#endregion
	}
}
