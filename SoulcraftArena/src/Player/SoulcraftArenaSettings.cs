/*
 * Loads the last game mode, character, hero and server index from the optional settings the first
 * time Instance is read, and writes all four back in Save. Callers change the properties and must
 * call Save themselves; ResetCharacter does so at once.
 */
using System;
using System.Globalization;
using Delta.Engine;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena
{
	/// <summary>
	/// The player's last choices (game mode, character, hero, lobby server), kept in the engine's
	/// optional settings; -1 means none chosen yet.
	/// </summary>
	public class SoulcraftArenaSettings
	{
		#region Constants
		private const string LastGameModeKey = "LastGameMode";
		private const string LastPlayedCharacterIdKey = "LastPlayedCharacterId";
		private const string LastPlayedHeroIdKey = "LastPlayedHeroId";
		private const string LastSelectedServerIndexKey = "LastSelectedServerIndex";
		#endregion

		#region Static
		private static SoulcraftArenaSettings instance;

		public static SoulcraftArenaSettings Instance
		{
			get
			{
				if (instance == null)
				{
					// Created on first use, so the stored values are read only once per run.
					instance = new SoulcraftArenaSettings();
				}
				return instance;
			}
		}
		#endregion

		#region Properties
		public MatchmakingGameMode LastGameMode { get; set; }

		public int LastPlayedCharacterId { get; set; }

		public int LastPlayedHeroId { get; set; }

		public int LastSelectedServerIndex { get; set; }
		#endregion

		#region Constructor
		private SoulcraftArenaSettings()
		{
			MatchmakingGameMode gameMode;
			// An empty or unknown stored name fails to parse, and TryParse then leaves gameMode at
			// the enum's default (zero) value.
			Enum.TryParse(Settings.Optional.Get(LastGameModeKey, ""), out gameMode);
			LastGameMode = gameMode;
			LastPlayedCharacterId = GetInt(LastPlayedCharacterIdKey);
			LastPlayedHeroId = GetInt(LastPlayedHeroIdKey);
			LastSelectedServerIndex = GetInt(LastSelectedServerIndexKey);
		}
		#endregion

		#region Methods
		/// <summary>Forgets the played character and hero (another account signed in).</summary>
		public void ResetCharacter()
		{
			LastPlayedCharacterId = -1;
			LastPlayedHeroId = -1;
			Save();
		}

		public void Save()
		{
			Settings.Optional.Set(LastGameModeKey, LastGameMode.ToString());
			// Invariant culture keeps the text readable by GetInt whatever the device's locale.
			Settings.Optional.Set(LastPlayedCharacterIdKey, LastPlayedCharacterId.ToString(CultureInfo.InvariantCulture));
			Settings.Optional.Set(LastPlayedHeroIdKey, LastPlayedHeroId.ToString(CultureInfo.InvariantCulture));
			Settings.Optional.Set(LastSelectedServerIndexKey, LastSelectedServerIndex.ToString(CultureInfo.InvariantCulture));
			Settings.Save();
		}

		private static int GetInt(string key)
		{
			int value;
			// Example: a stored "7" gives 7, while a missing key (read as "") or "abc" gives -1,
			// the same as never chosen.
			return int.TryParse(Settings.Optional.Get(key, ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : -1;
		}
		#endregion
	}
}
