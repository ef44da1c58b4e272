using System;
using System.Collections.Concurrent;

namespace Delta.Utilities.Helpers.Threading
{
    /// <summary>Queue which is thead-safe to allow datasets to be processed at a later point in the main thread.</summary>
    /// <typeparam name="T">Command type.</typeparam> 
    public class CommandQueue<T>
    {
        /// <summary>Bugfix. Is made private to prevent crashes due to undefined assignment order to constructor-assigned variables.</summary>
        private ConcurrentQueue<Command<T>> commandQueue;

        /// <summary>Bugfix. Is made private to prevent crashes due to undefined assignment order to constructor-assigned variables.</summary>
        private HandleCommandDelegate<T> handleCommand;

        /// <summary>The process single command only.</summary>
        private readonly bool processSingleCommandOnly;

        /// <summary>Initializes a new instance of the Delta.Utilities.Helpers.Threading.CommandQueue class.</summary>
        public CommandQueue (HandleCommandDelegate<T> handleCommand) : this(handleCommand, false)
        {
        }
        /// <summary>Initializes a new instance of the Delta.Utilities.Helpers.Threading.CommandQueue class.</summary>
        public CommandQueue(HandleCommandDelegate<T> handleCommand, bool processSingleCommandOnly)
        {
            // Check parameter correctness:
            if (handleCommand == null)
            {
                // A null handler is rejected up front, so ProcessCommands never invokes a missing
                // delegate.
                throw new ArgumentNullException("handleCommand must not be null!");
            }

            // Set variables
            this.handleCommand = handleCommand;
            this.processSingleCommandOnly = processSingleCommandOnly;

            // Create command queue.
            commandQueue = new ConcurrentQueue<Command<T>>();
        }

        /// <summary>Enqueue a command which can be processed later inside thehandle function. Thread-safe.</summary>
        public void Enqueue(Command<T> cmd)
        {
            // ConcurrentQueue lets any thread enqueue while the processing thread dequeues.
            commandQueue.Enqueue(cmd);
        }

        /// <summary>Processes all commands. Be sure to call this method always, in your update function. Not-thread-safe. Use Enqueue to make the execution thread-safe.</summary>
        public void ProcessCommands()
        {
            // Commands enqueued while this loop runs are handled in the same call, unless
            // single-command mode is on.
            while (!commandQueue.IsEmpty)
            {
                Command<T> cmd = null;
                // TryDequeue can fail if another consumer emptied the queue after the IsEmpty
                // check; the loop then re-checks.
                if (commandQueue.TryDequeue(out cmd))
                {
                    handleCommand(cmd);
                }

                // Only grab first command? Ignore all others?
                if (processSingleCommandOnly)
                {
                    // In single-command mode at most one command is handled per call; the rest
                    // wait for later calls.
                    break;
                }
            }
        }
    }
}
