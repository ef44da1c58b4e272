using System.Collections.Generic;

namespace SoulcraftArena.Multiplayer.Lobby
{
	/// <summary>
	/// Represents a group of players.
	/// </summary>
	public class Group
	{
		/// <summary>
		/// Id of the group.
		/// </summary>
		public int Id
		{
			get;
			private set;
		}
		
		/// <summary>
		/// Gets the list of player ids which are in the group.
		/// </summary>
		public List<long> Players
		{
			get;
			private set;
		}
		
		/// <summary>
		/// Gets a value indicating whether this client is the host
		/// and therefore started the game.
		/// </summary>
		public bool Host
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is disbanded.
		/// </summary>
		public bool Disbanded { get; set; }
		
		/// <summary>
		/// Initializes a new instance of the Group class.
		/// </summary>
		/// <param name="id">
		/// Id (and instanceid on server) of this group.
		/// </param>
		public Group(int id, bool host)
		{
			// The list is created once and has a private setter, so membership changes go through
			// this same list. Host is fixed here; Disbanded starts false.
			Players = new List<long>();
			Id = id;
			Host = host;
            Disbanded = false;
		}
	}
}
