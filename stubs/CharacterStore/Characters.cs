// Stand-in for the game's back-end character store, which is not here: each account's characters (hero, skin, titan,
// items) as one XML file per user id in the folder Characters of the data folder ($DELTA_DATA_DIRECTORY). The stand-in
// servers (stubs/Servers) save an account's characters when it looks for a match; the game servers they start share
// their data folder and read a joining player's character from it.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Delta.Utilities.Helpers;
using SoulcraftArenaServerDatatypes;

namespace CharacterStore
{
	public static class Characters
	{
		private static readonly XmlSerializer serializer = new XmlSerializer(typeof(List<GrainCharacterData>));

		private static string GetFile(long userId)
		{
			string folder = Path.Combine(DirectoryHelper.GetBaseDataDirectory(), "Characters");
			Directory.CreateDirectory(folder);
			return Path.Combine(folder, userId + ".xml");
		}

		/// <summary>Keeps all characters of an account, replacing what was kept.</summary>
		public static void Save(long userId, List<GrainCharacterData> characters)
		{
			using (FileStream file = File.Create(GetFile(userId)))
			{
				serializer.Serialize(file, characters);
			}
		}

		/// <summary>The account's character of the given id, its first for -1; null if the account has none kept.</summary>
		public static GrainCharacterData Get(long userId, int characterId)
		{
			string path = GetFile(userId);
			if (!File.Exists(path))
			{
				return null;
			}
			using (FileStream file = File.OpenRead(path))
			{
				var characters = (List<GrainCharacterData>)serializer.Deserialize(file);
				return characters.FirstOrDefault(character => characterId == -1 || character.CharacterId == characterId);
			}
		}
	}
}
