/*
 * Formats a time span for short display: whole days as "2d", whole hours as "5h", negative spans
 * as "0:00", and anything under an hour as minutes and two-digit seconds, e.g. 90 seconds as
 * "1:30".
 */
using System;

namespace SoulcraftArena.Helpers
{
    public static class DateTimeHelper
    {
        public static string ToShortString(TimeSpan timeSpan)
        {
            if (timeSpan.TotalDays >= 1)
            {
                return ((int)(timeSpan.TotalDays)).ToString() + "d";
            }
            if (timeSpan.TotalHours >= 1)
            {
                return ((int)(timeSpan.TotalHours)).ToString() + "h";
            }
            if (timeSpan < TimeSpan.Zero)
            {
                return "0:00";
            }
            return timeSpan.Minutes + ":" + timeSpan.Seconds.ToString("00");
        }
    }
}
