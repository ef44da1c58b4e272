using System;
using System.Collections.Generic;
using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;

namespace SoulcraftArena.Level
{
    public partial class LevelProgressManager : IXmlSavable
    {
        /// <summary>
        /// Der Keyword für den LevelFortschrittsmanager.
        /// </summary>
        public const string LevelProgressManagerFileKeyword = "LevelProgressManagerFile";
        /// <summary>
        /// Der Keyword für den LevelFortschrittsmanager.
        /// </summary>
        public const string LevelProgressManagerKeyword = "LevelProgressManager";

        /// <summary>
        /// Der Keyword für die Liste der Lokationen.
        /// </summary>
        private const string LocationListProperty = "LocationList";
        /// <summary>
        /// Der Keyword für die Liste der zuletzt gespielten Lokationen.
        /// </summary>
        private const string LastPlayedLocationListProperty = "LastPlayedLocationList";

        /// <summary>
        /// Der Keyword für den letzten gespielten Fortschritt.
        /// </summary>
        private const string CurrentLevelProgress = "CurrentProgress";

        /// <summary>
        /// Die Lokationen des Spielers.
        /// </summary>
        private IList<Location> locations;
        /// <summary>
        /// Die Liste der zuletzt gespielten Lokationen vorgehalten damit das Hauptmenu dies weiß.
        /// </summary>
        private IList<Location> lastPlayedLocations;


        /// <summary>
        /// Erstellt einen neuen LevelProgressManager.
        /// </summary>
        public LevelProgressManager()
        {
            // Both lists start empty; a loaded save replaces them in LoadFromXml.
            locations = new List<Location>();
            lastPlayedLocations = new List<Location>();
            // Seeds a last-played entry for location 1, level 1, tier 1, so
            // GetLastPlayedLocation(1) has something to return even before anything has been
            // played.
            SetLastPlayedLocation(1, 1, 1);
        }


        /// <summary>
        /// Fügt ein neues abgeschlossenes Level hinzu.
        /// </summary>
        /// <param name="locationId">Die Lokation auf welchem das Level gespielt wurde.</param>
        /// <param name="levelId">Das Level auf welchem das Level gespielt wurde.</param>
        /// <param name="tierId">Die Stufe des Levels gespielt wurde.</param>
        public void Add(int locationId, int levelId, int tierId)
        {
            // Negative ids are rejected with a warning and nothing is stored; zero is still
            // accepted here.
            if (locationId < 0
                || levelId < 0
                || tierId < 0)
            {
                Log.Warning("You try to add an invalid progress with LocationId: " + locationId + " , LevelId: " + levelId + " and TierId: " + tierId);
                return;
            }

            // Each location id should appear only once in the list: an existing entry is extended,
            // and a new one is created only when no entry matches.
            bool newLocationNeeded = true;
            for (int i = 0; i < locations.Count; i++)
            {
                if (locations[i].Id == locationId)
                {
                    locations[i].Add(levelId, tierId);
                    newLocationNeeded = false;
                    break;
                }
            }

            if (newLocationNeeded)
            {
                Location newLocation = new Location(locationId);
                newLocation.Add(levelId, tierId);
                locations.Add(newLocation);
            }
        }

        /// <summary>
        /// Setzt das Level, welches das Level ist, welches der Spieler im begriff ist zu spielen.
        /// </summary>
        /// <param name="locationId">Die Lokation auf welchem das Level gespielt wurde.</param>
        /// <param name="levelId">Das Level auf welchem das Level gespielt wurde.</param>
        /// <param name="tierId">Die Stufe des Levels gespielt wurde.</param>
        public void SetLastPlayedLocation(int locationId, int levelId, int tierId)
        {
            if (locationId < 0
                || levelId < 0
                || tierId < 0)
            {
                Log.Warning("You try to set an invalid progress with LocationId: " + locationId + " , LevelId: " + levelId + " and TierId: " + tierId);
                return;
            }

            // This keeps one entry per location id, and each entry holds only a single last-played
            // level and tier, so a new call overwrites the old value rather than adding to it.
            bool newLocationNeeded = true;
            for (int i = 0; i < lastPlayedLocations.Count; i++)
            {
                if (lastPlayedLocations[i].Id == locationId)
                {
                    lastPlayedLocations[i].SetLastPlayedLevel(levelId, tierId);
                    newLocationNeeded = false;
                    break;
                }
            }

            if (newLocationNeeded)
            {
                Location newLocation = new Location(locationId);
                newLocation.SetLastPlayedLevel(levelId, tierId);
                lastPlayedLocations.Add(newLocation);
            }
        }


        /// <summary>
        /// Gibt true zurück wenn der Spieler diesen Ort hinter sich hat, sonst false.
        /// </summary>
        /// <param name="levelProgress">Der Fortschritt des Levels das überprüft wird.</param>
        public bool Done(LevelProgress levelProgress)
        {
            return Done(levelProgress.Location, levelProgress.Level, levelProgress.Tier);
        }

        /// <summary>
        /// Gibt true zurück wenn der Spieler diesen Ort hinter sich hat, sonst false.
        /// </summary>
        /// <param name="locationId">Die Lokation auf welchem das Level gespielt wurde.</param>
        /// <param name="levelId">Das Level auf welchem das Level gespielt wurde.</param>
        /// <param name="tierId">Die Stufe des Levels gespielt wurde.</param>
        public bool Done(int locationId, int levelId, int tierId)
        {
            // An unknown location counts as not done; it is not an error.
            for (int i = 0; i < locations.Count; i++)
            {
                if (locations[i].Id == locationId)
                {
                    return locations[i].Done(levelId, tierId);
                }
            }

            return false;
        }

        /// <summary>
        /// Gibt den letzt gespielten Ort zurück.
        /// </summary>
        /// <param name="locationId">Die LocationID des gewünschten letzten gespielten Level.</param>
        /// <returns>Der letzt möglichste Fortschritt.</returns>
        public LevelProgress GetLastPlayedLocation(int locationId)
        {
            // Ids of zero or below always give null, even though SetLastPlayedLocation accepts
            // zero. A null return has to be handled by the caller.
            if (locationId > 0)
            {
                for (int l = 0; l < lastPlayedLocations.Count; l++)
                {
                    if (lastPlayedLocations[l].Id == locationId)
                    {
                        // The location id is taken from the argument, because the stored entry
                        // with the same id holds only the level and tier.
                        int locID = locationId;
                        int levID, tierID;
                        lastPlayedLocations[l].GetLastPlayedLevel(out levID, out tierID);
                        return new LevelProgress(locID, levID, tierID);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gibt die Menge an getöteten Bossen zurück.
        /// </summary>
        /// <returns>Die Menge der getöteten Bosse.</returns>
        public int KilledBosses()
        {
            int bossCount = 0;
            for (int l = 0; l < locations.Count; l++)
            {
                // The sum goes through every location, including id 0, which CompletedLevels
                // leaves out.
                bossCount += locations[l].KilledBosses();
            }
            return bossCount;
        }

        /// <summary>
        /// Gibt die Menge an getöteten Bossen für einen Ort zurück.
        /// </summary>
        /// <param name="locationId">Die LocationID des gewünschten Ortes.</param>
        /// <returns>Die Menge der getöteten Bosse.</returns>
        public int KilledBosses(int locationId)
        {
            for (int l = 0; l < locations.Count; l++)
            {
                if (locations[l].Id == locationId)
                {
                    return locations[l].KilledBosses();
                }
            }
            return 0;
        }

        /// <summary>
        /// Gibt die Menge an beendeten Leveln zurück.
        /// </summary>
        /// <returns>Die Menge der beendeten Level.</returns>
        public int CompletedLevels()
        {
            int completedLevel = 0;
            for (int l = 0; l < locations.Count; l++)
            {
                // Location 0 is left out of the overall total but is still counted by the overload
                // that takes an id.
                if (locations[l].Id != 0)
                {
                    completedLevel += locations[l].CompletedLevels();
                }
            }
            return completedLevel;
        }

        /// <summary>
        /// Gibt die Menge an beendeten Leveln zurück.
        /// </summary>
        /// <param name="locationId">Die LocationID des gewünschten Ortes.</param>
        /// <returns>Die Menge der beendeten Level.</returns>
        public int CompletedLevels(int locationId)
        {
            // The loop keeps adding after a match, so duplicate location entries from a save file
            // would each be counted.
            int completedLevel = 0;
            for (int l = 0; l < locations.Count; l++)
            {
                if (locations[l].Id == locationId)
                {
                    completedLevel += locations[l].CompletedLevels();
                }
            }
            return completedLevel;
        }

        /// <summary>
        /// Gibt die Menge an beendeten Spielkapitel zurück.
        /// </summary>
        /// <returns>Die Menge der beendeten Spielkapitel.</returns>
        public int CompletedChapters()
        {
            int completedChapters = 0;
            for (int l = 0; l < locations.Count; l++)
            {
                completedChapters += locations[l].CompletedChapters();
            }
            return completedChapters;
        }

        /// <summary>
        /// Gibt die Menge an beendeten Spielkapitel zurück.
        /// </summary>
        /// <param name="locationId">Die LocationID des gewünschten Ortes.</param>
        /// <returns>Die Menge der beendeten Spielkapitel.</returns>
        public int CompletedChapters(int locationId)
        {
            for (int l = 0; l < locations.Count; l++)
            {
                if (locations[l].Id == locationId)
                {
                    return locations[l].CompletedChapters();
                }
            }
            return 0;
        }

        /// <summary>
        /// Gibt zurück ob eine Stufe von jedem Level abgeschlossen ist.
        /// </summary>
        /// <param name="locationId">Die Location von welcher abgefragt wird.</param>
        /// <param name="tierId">Die Stufe.</param>
        /// <param name="levelCount">Die Anzahl der Level.</param>
        /// <returns>Gibt true wenn die Stufe pro Level abgeschlossen wurde sonst false.</returns>
        public bool CompletedTier(int locationId, int tierId, int levelCount)
        {
            if (locationId > 0)
            {
                for (int i = 0; i < locations.Count; i++)
                {
                    if (locations[i].Id == locationId)
                    {
                        // Level ids are checked as 1..levelCount. For example, levelCount 3 needs
                        // levels 1, 2 and 3 all done at tierId; a levelCount of 0 returns true for
                        // any known location.
                        for (int l = 0; l < levelCount; l++)
                        {
                            if (!locations[i].Done(l + 1, tierId))
                            {
                                return false;
                            }
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Gibt die maximale Stufe zurück welhcer der Spieler hat.
        /// </summary>
        /// <param name="playerLevel">Das Spielerlevel.</param>
        /// <param name="locationId">Die Lokation welche verwendet wird.</param>
        /// <returns>Die maximale Stufe welche der Spieler hat.</returns>
        public int GetMaxUnlockedTier(int playerLevel, int locationId)
        {
            // This stays 0 when the location is unknown or the id is 0 or below, so the player
            // level alone decides the result.
            int finishedTier = 0;

            if (locationId > 0)
            {
                for (int l = 0; l < locations.Count; l++)
                {
                    if (locations[l].Id == locationId)
                    {
                        // There is no break here, so if the same id appears more than once, the
                        // last matching entry wins.
                        finishedTier = locations[l].GetMaxUnlockedTier();
                    }
                }
            }

            // The player level acts as a floor. For example, player level 2 with a location value
            // of 4 gives 4, and player level 5 with 4 gives 5.
            return Math.Max(playerLevel, finishedTier);
        }

        /// <summary>
        /// Gibt die maximale Stufe zurück welhcer der Spieler hat.
        /// </summary>
        /// <param name="playerLevel">Das Spielerlevel.</param>
        /// <param name="locationId">Die Lokation welche verwendet wird.</param>
        /// <param name="levelId">Das Level welches verwendet wird.</param>
        /// <returns>Die maximale Stufe welche der Spieler hat.</returns>
        public int GetMaxUnlockedTier(int playerLevel, int locationId, int levelId)
        {
            int finishedTier = 0;

            if (locationId > 0)
            {
                for (int l = 0; l < locations.Count; l++)
                {
                    if (locations[l].Id == locationId)
                    {
                        // The last matching location wins; inside it, the value for that one level
                        // is already finished tier plus one.
                        finishedTier = locations[l].GetMaxUnlockedTier(levelId);
                    }
                }
            }

            return Math.Max(playerLevel, finishedTier);
        }


        #region Xml-Save & Load


        /// <summary>
        /// Dieser Identifier wird nicht genutzt.
        /// </summary>
        public void SetIdentifier(int identifier)
        {
        }

        /// <summary>
        /// Dieser Identifier wird nicht genutzt.
        /// </summary>
        public int GetIdentifier(bool tellIfIdentifierNeeded)
        {
            // -1 is returned to report that this object uses no identifier.
            return -1;
        }


        /// <summary>
        /// Saves the level progress to xml.
        /// </summary>
        /// <param name="parentNode">The xml node where the information should be saved.</param>
        /// <param name="info">Additional information about the load and save process.</param>
        public XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            // The node is always created, but its contents are written only in Save mode; any
            // other mode gets back an empty node.
            XmlNode node = info.SaveToXml(parentNode, LevelProgressManagerKeyword, this);

            //Speichert den Spielstand.
            if (info.Mode == LoadSaveMode.Save)
            {
                info.ListToXml(node, LocationListProperty, locations);
                info.ListToXml(node, LastPlayedLocationListProperty, lastPlayedLocations);
            }

            return node;
        }

        /// <summary>
        /// Loads the level progress from xml.
        /// </summary>
        /// <param name="node">The xml node which has the level progress.</param>
        /// <param name="info">Additional information about the load and save process.</param>
        public void LoadFromXml(XmlNode node, XmlInfo info)
        {
            // A missing LastPlayedLocationList must not fail older saves, so it is read only from
            // version 61 onwards. For older files, the list set up by the constructor, holding
            // location 1, level 1, tier 1, stays in place.
            locations = info.ListFromXml<Location>(node, LocationListProperty);
            //Die letzte Spielposition.
            if (info.CheckVersion(61))
            {
                lastPlayedLocations = info.ListFromXml<Location>(node, LastPlayedLocationListProperty);
            }
        }

        #endregion
    }
}
