using System.IO;

namespace SoulcraftArena.Multiplayer.Lobby
{
	/// <summary>
	/// Represents a chat message from one user.
	/// </summary>
	public class ChatMessage
	{
		/// <summary>
		/// Id of the user which sent this chat message.
		/// </summary>
		public long UserId;
		/// <summary>
		/// A string containing the actual message.
		/// </summary>
		public string Message;
		
		/// <summary>
		/// Initializes a new instance of the ChatMessage class.
		/// </summary>
		public ChatMessage()
			: this(-1, "")
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the ChatMessage class.
		/// </summary>
		/// <param name="userId">
		/// Id of the user which sent this chat message.
		/// </param>
		/// <param name="message">
		/// A string containing the actual message.
		/// </param>
		public ChatMessage(long userId, string message)
		{
			UserId = userId;
			Message = message;
		}
		
		/// <summary>
		/// Writes the matching data to the <see cref="BinaryWriter"/> stream.
		/// </summary>
		public void WriteToStream(BinaryWriter writer)
		{
			// Id first, then the length-prefixed string, mirroring ReadFromStream. Writing a null
			// Message throws; the default constructor sets an empty string, so a default instance
			// can be written.
			writer.Write(UserId);
			writer.Write(Message);
		}
		
		/// <summary>
		/// Reads the matching data from the <see cref="BinaryReader"/> stream.
		/// </summary>
		public void ReadFromStream(BinaryReader reader)
		{
			UserId = reader.ReadInt64();
			Message = reader.ReadString();
		}
	}
}
