using System;

namespace Delta.Utilities.Helpers
{
    /// <summary>This class allows to implement timestamps in milliseconds.</summary>
    public class TimeHelper
    {
        /// <summary>This function returns the milliseconds elapsed since the unix timestamp (1970, 01:01:00).</summary>
        public static long TotalMilliseconds
        {
            get
            {
				// UtcNow keeps the difference to the UTC epoch free of local time zone shifts;
				// fractions of a millisecond are truncated.
				return (long)(System.DateTime.UtcNow - Jan1970).TotalMilliseconds;
            }
		}
        
        /// <summary>Jan 1st 1970.</summary>
        public static readonly DateTime Jan1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    }
}
