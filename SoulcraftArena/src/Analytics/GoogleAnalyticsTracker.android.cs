/*
 * Reports a screen view to the Google Analytics app tracker of the current Android activity. It
 * does nothing when the name is null or empty, when no activity is current, or when sending fails.
 */
using System.Collections.Generic;

using Android.Gms.Analytics.HitBuilders;

using Delta.Platforms.MonoDroid;
using Delta.Platforms.MonoDroid.Analytics;

using Tracker = Android.Gms.Analytics.Tracker;

namespace SoulcraftArena.Analytics
{
    public class GoogleAnalyticsTracker
    {
        public static void View(string viewName)
        {
            if (string.IsNullOrEmpty(viewName))
            {
                return;
            }

            Tracker tracker = GetTracker(TrackerName.AppTracker);

            if (tracker != null)
            {
                try
                {
                    // Building the hit, setting the screen name and sending all sit inside the
                    // try, and any exception is swallowed. The screen name is set on the tracker
                    // before Send, so the hit is recorded under that name.
                    var hitBuilder = new ScreenViewBuilder().Build() as IDictionary<string, string>;
                    tracker.SetScreenName(viewName);
                    tracker.Send(hitBuilder);
                }
                catch
                {
                }
            }
        }

        private static Tracker GetTracker(TrackerName trackerName)
        {
            MonoDroidActivity activity = MonoDroidActivity.Current;

            if (activity != null)
            {
                return activity.GetTracker(trackerName);
            }

            return null;

        }
    }
}
