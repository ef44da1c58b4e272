namespace Delta.Utilities.Helpers
{
    /// <summary>Profiler Helper. Allows to generate performance summaries for the tick, rendering or other updates.</summary>
    public static class Profiler
    {
        /// <summary>Begins the profiling for the tick function.</summary>
        public static void BeginProfile(ProfileTickType profileType)
        {
        }

        /// <summary>Begins the profiling for the render function.</summary>
        public static void BeginProfile(ProfileRenderType profileType)
        {
        }

        /// <summary>Ends the profiling for the tick function.</summary>
        public static void EndProfile(ProfileTickType profileType)
        {
        }

        /// <summary>Ends the profiling for the render function.</summary>
        public static void EndProfile(ProfileRenderType profileType)
        {
        }

        /// <summary>Updates the profiling results for the tick function. Allows to add console output or to use the results for profiling.</summary>
        public static void UpdateTickResults()
        {
        }

        /// <summary>Updates the profiling results for the tick function. Allows to add console output or to use the results for profiling.</summary>
        public static void UpdateRenderResults()
        {
        }
    }
}
