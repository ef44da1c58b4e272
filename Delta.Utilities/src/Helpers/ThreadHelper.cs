using System.Threading;

namespace Delta.Utilities.Helpers
{
    /// <summary>Helper methods to run code on new background threads.</summary>
    public static class ThreadHelper
    {
        /// <summary>Generic delegate for running invocations on a thread.</summary>
        public delegate void ThreadRunDelegate();
        /// <summary>Run the delegate code on a thread.</summary>
        public static Thread Start(this ThreadRunDelegate threadRunCode)
        {
            // Create and start a background thread running the delegate.
            Thread thread = new Thread(threadRunCode.Invoke) { IsBackground = true };
            // Background threads do not keep the process alive; they end when the last foreground
            // thread ends.
            thread.Start();
            return thread;
        }

        /// <summary>Run the given method inside a new background thread with the given name (e.g. useful when debugging).</summary>
        public static Thread Start(string threadName, ThreadRunDelegate threadRunCode)
        {
            // Create and start a named background thread running the delegate.
            Thread thread = new Thread(threadRunCode.Invoke) { IsBackground = true };
            // Set before Start; a thread name can be assigned only once and shows up in debuggers.
            thread.Name = threadName;
            thread.Start();
            return thread;
        }
    }
}
