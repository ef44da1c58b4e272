/*
 * Keeps a map from user id to Inconnu for players met in matches who are neither the own account
 * nor friends, loaded from Strangers.dat in the constructor. AddPlayer and CleanUp only change the
 * map and set NeedSave; nothing is written until Save, which rewrites the whole file and clears
 * the flag. The file holds a count, then id, name, hero id and creation ticks per entry, in the
 * order the constructor reads them back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SoulcraftArena.Entities.Units.Player;

namespace SoulcraftArena.Social.RecentlyPlayed
{
    /// <summary>
    /// The players recently met in games who are not friends, kept in the data folder.
    /// </summary>
    public class StrangerContainer
    {
        private const int MaxStrangers = 30;

        private static string FilePath
        {
            get { return Path.Combine(SoulcraftSettings.DataDirectory, "Strangers.dat"); }
        }

        public Dictionary<long, Inconnu> StrangersMap { get; private set; }

        /// <summary>
        /// True when StrangersMap changed since the last Save.
        /// </summary>
        public bool NeedSave { get; private set; }

        public StrangerContainer()
        {
            StrangersMap = new Dictionary<long, Inconnu>();
            if (!File.Exists(FilePath))
                return;

            using (var reader = new BinaryReader(File.OpenRead(FilePath)))
            {
                // Entries with the same id overwrite earlier ones, so a duplicate in the file
                // keeps the last.
                for (int count = reader.ReadInt32(); count > 0; count--)
                {
                    var stranger = new Inconnu(reader.ReadInt64(), reader.ReadString(), reader.ReadInt32());
                    // The saved ticks are applied after construction and marked as UTC.
                    stranger.TimeCreated = new DateTime(reader.ReadInt64(), DateTimeKind.Utc);
                    StrangersMap[stranger.UserId] = stranger;
                }
            }
        }

        public void AddPlayers(IList<BasePlayer> players)
        {
            foreach (BasePlayer player in players)
                AddPlayer(player);
        }

        /// <summary>
        /// Remembers a human player other than the own one who is not in the friend list.
        /// </summary>
        public void AddPlayer(BasePlayer player)
        {
            long userId = player.NetworkOwnerId;
            // Ids of 0 or below are skipped, as are the own account and current friends; meeting
            // someone again replaces the entry with the current name and hero.
            if (userId <= 0 || userId == Program.RootScene.UserInfo.UserId || Program.RootScene.FriendManager.IsFriendOfPlayer(userId))
                return;

            // -1 marks an unknown hero when the player carries no character data.
            int heroId = player.CharacterData == null ? -1 : player.CharacterData.HeroEquipmentId;
            StrangersMap[userId] = new Inconnu(userId, player.Name, heroId);
            NeedSave = true;
        }

        public void Save()
        {
            using (var writer = new BinaryWriter(File.Create(FilePath)))
            {
                writer.Write(StrangersMap.Count);
                foreach (Inconnu stranger in StrangersMap.Values)
                {
                    writer.Write(stranger.UserId);
                    writer.Write(stranger.UserName);
                    writer.Write(stranger.HeroId);
                    writer.Write(stranger.TimeCreated.Ticks);
                }
            }
            NeedSave = false;
        }

        /// <summary>
        /// Drops strangers who became friends and all but the most recent MaxStrangers.
        /// </summary>
        public void CleanUp()
        {
            var kept = new List<Inconnu>(StrangersMap.Values);
            kept.RemoveAll(stranger => Program.RootScene.FriendManager.IsFriendOfPlayer(stranger.UserId));
            // Newest first, so the range removed below drops the oldest; e.g. 35 entries keep the
            // 30 newest.
            kept.Sort((a, b) => b.TimeCreated.CompareTo(a.TimeCreated));
            if (kept.Count > MaxStrangers)
                kept.RemoveRange(MaxStrangers, kept.Count - MaxStrangers);
            // Equal counts mean nothing was dropped, so the map and NeedSave stay as they are.
            if (kept.Count == StrangersMap.Count)
                return;

            StrangersMap.Clear();
            foreach (Inconnu stranger in kept)
                StrangersMap[stranger.UserId] = stranger;
            NeedSave = true;
        }
    }
}
