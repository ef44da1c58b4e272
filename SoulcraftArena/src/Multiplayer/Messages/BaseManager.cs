using Delta.Utilities.Helpers.Networking;

namespace SoulcraftArena.Multiplayer.Messages
{
    public abstract class BaseManager
    {
        /// <summary>
        /// Each subclass decides what full means. EventManager compares its stored batch count with
        /// the current buffer size.
        /// </summary>
        public abstract bool BufferFull { get; }

        /// <summary>
        /// Handles the receiving part.
        /// </summary>
        public abstract void Process();

        /// <summary>
        /// Handles the sending part.
        /// </summary>
        public abstract void Send();
    }
}
