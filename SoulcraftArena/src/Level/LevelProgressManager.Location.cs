using System;
using System.Globalization;
using System.Collections.Generic;
using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;

namespace SoulcraftArena.Level
{
    partial class LevelProgressManager
    {
        /// <summary>
        /// Eine Lokation dessen die Level zugeteilt werden.
        /// </summary>
        private class Location : IXmlSavable
        {
            /// <summary>
            /// Der Keyword für den Ort.
            /// </summary>
            public const string LocationFileName = "LocationFile";
            /// <summary>
            /// Der Keyword für den Ort.
            /// </summary>
            public const string LocationKeyword = "Location";

            /// <summary>
            /// Der Keyword für eine ID.
            /// </summary>
            private const string IdProperty = "Id";
            /// <summary>
            /// Der Keyword für die Liste der Level.
            /// </summary>
            private const string LevelListProperty = "LevelList";


            /// <summary>
            /// Gibt die Lokations-ID zurück.
            /// </summary>
            public int Id
            {
                get;
                set;
            }

            /// <summary>
            /// Die Level.
            /// </summary>
            private IList<Level> levels;


            /// <summary>
            /// Erstellt eine neue Lokation.
            /// </summary>
            public Location()
                : this(-1)
            {
            }

            /// <summary>
            /// Erstellt eine neue Lokation.
            /// </summary>
            public Location(int locationId)
	        {
                // The parameterless constructor passes -1, which LoadFromXml then overwrites with
                // the stored id.
                levels = new List<Level>();
                Id = locationId;
	        }

            /// <summary>
            /// Fügt ein neues Level hinzu.
            /// </summary>
            /// <param name="levelId">Die Level-ID.</param>
            /// <param name="tierId">Die Stufe des Levels.</param>
            public void Add(int levelId, int tierId)
            {
                // Each level id should appear only once per location; adding the same level again
                // only adds its tier.
                bool newLevelNeeded = true;
                for (int i = 0; i < levels.Count; i++)
                {
                    if (levels[i].Id == levelId)
                    {
                        levels[i].Add(tierId);
                        newLevelNeeded = false;
                        break;
                    }
                }

                if (newLevelNeeded)
                {
                    Level newLevel = new Level(levelId);
                    newLevel.Add(tierId);
                    levels.Add(newLevel);
                }
            }

            /// <summary>
            /// Setzt das Level, welches das Level ist, welches der Spieler im begriff ist zu spielen.
            /// </summary>
            /// <param name="levelId">Das Level auf welchem das Level gespielt wurde.</param>
            /// <param name="tierId">Die Stufe des Levels gespielt wurde.</param>
            public void SetLastPlayedLevel(int levelId, int tierId)
            {
                // When used as a last-played record, a location keeps just one level at index 0
                // and replaces its id each time, so that index 0 is always the current one.
                if (levels.Count <= 0)
                {
                    Level newLevel = new Level(levelId);
                    newLevel.SetLastPlayedTier(tierId);
                    levels.Add(newLevel);
                }
                else
                {
                    levels[0].Id = levelId;
                    levels[0].SetLastPlayedTier(tierId);
                }
            }

            /// <summary>
            /// Gibt true zurück wenn der Spieler diesen Ort hinter sich hat, sonst false.
            /// </summary>
            /// <param name="levelId">Das Level mit dieser ID.</param>
            /// <param name="tierId">Die Tier mit dieser ID.</param>
            public bool Done(int levelId, int tierId)
            {
                // Negative level ids always count as not done.
                if (levelId > -1)
                {
                    for (int i = 0; i < levels.Count; i++)
                    {
                        if (levels[i].Id == levelId)
                        {
                            return levels[i].Done(tierId);
                        }
                    }
                }

                return false;
            }

            /// <summary>
            /// Gibt das letzte gespielte Level zurück.
            /// </summary>
            /// <param name="levelId">Die Level-ID das dann neinen Reference-Variable zugewisen wird.</param>
            /// <param name="tierId">Die Stufe des Levels gespielt wurde.</param>
            public void GetLastPlayedLevel(out int levelId, out int tierId)
            {
                // This expects at least one level; SetLastPlayedLevel always creates one, but a
                // loaded entry with an empty LevelList would throw here.
                levelId = levels[0].Id;
                levels[0].GetLastPlayedTier(out tierId);
            }

            /// <summary>
            /// Gibt die maximale Stufe in diesem Ort zurück welche der Spieler freigeschaltet hat.
            /// </summary>
            /// <returns>Die maximale Stufe.</returns>
            public int GetMaxUnlockedTier()
            {
                int finishedTier = 0;
                for (int i = 0; i < levels.Count; i++)
                {
                    // The result is the highest value over all levels; with no levels it is 0, and
                    // any level that exists adds at least 1.
                    finishedTier = Math.Max(finishedTier, levels[i].GetMaxUnlockedTier());
                }
                return finishedTier;
            }

            /// <summary>
            /// Gibt die maximale Stufe in diesem Ort des Levels zurück welche der Spieler freigeschaltet hat.
            /// </summary>
            /// <param name="levelId">Das Level in diesem der Vorgang ausgeführt wird.</param>
            /// <returns>Die maximale Stufe.</returns>
            public int GetMaxUnlockedTier(int levelId)
            {
                int finishedTier = 0;
                for (int i = 0; i < levels.Count; i++)
                {
                    if (levels[i].Id == levelId)
                    {
                        finishedTier = Math.Max(finishedTier, levels[i].GetMaxUnlockedTier());
                    }
                }
                return finishedTier;
            }

            /// <summary>
            /// Gibt die Menge an getöteten Bossen zurück.
            /// </summary>
            /// <returns>Die Menge der getöteten Bosse.</returns>
            public int KilledBosses()
            {
                int bossCount = 0;
                for (int l = 0; l < levels.Count; l++)
                {
                    // Only level id 5 counts toward bosses, and every tier finished in that level
                    // counts as one boss kill.
                    if(levels[l].Id == 5)
                    {
                        bossCount += levels[l].Count;
                    }
                }
                return bossCount;
            }

            /// <summary>
            /// Gibt die Menge an abgeschlossenen Leveln in diesem Ort zurück.
            /// </summary>
            /// <returns>Die Menge der abgeschlossenen Level.</returns>
            public int CompletedLevels()
            {
                int completedLevels = 0;
                for (int i = 0; i < levels.Count; i++)
                {
                    // This counts finished tiers, not distinct levels. For example, level 1 done
                    // in tiers 1 and 2 adds 2.
                    completedLevels += levels[i].Count;
                }
                return completedLevels;
            }

            /// <summary>
            /// Gibt die Menge an komplett abgeschlossenen Chapters zurück.
            /// </summary>
            /// <returns>Die Menge der komplett abgeschlossenen Kapiteln.</returns>
            public int CompletedChapters()
            {
                int completedChapters = 0;
                for (int i = 0; i < levels.Count; i++)
                {
                    // Only level id 5 is looked at, so chapters are worked out from the tiers
                    // finished in that level alone.
                    if (levels[i].Id == 5)
                    {
                        completedChapters += levels[i].CompletedChapters();
                    }
                }
                return completedChapters;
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
                return -1;
            }


            /// <summary>
            /// Saves the location to xml.
            /// </summary>
            /// <param name="parentNode">The xml node where the information should be saved.</param>
            /// <param name="info">Additional information about the load and save process.</param>
            public XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
            {
                XmlNode node = info.SaveToXml(parentNode, LocationKeyword, this);

                //Speichert den Spielstand.
                if (info.Mode == LoadSaveMode.Save)
                {
                    // The invariant culture keeps the number format the same on every device
                    // locale, so LoadFromXml can parse it back.
                    node.AddAttribute(IdProperty, Id.ToString(CultureInfo.InvariantCulture.NumberFormat));
                    info.ListToXml(node, LevelListProperty, levels);
                }

                return node;
            }

            /// <summary>
            /// Loads the location from xml.
            /// </summary>
            /// <param name="node">The xml node which has the location.</param>
            /// <param name="info">Additional information about the load and save process.</param>
            public void LoadFromXml(XmlNode node, XmlInfo info)
            {
                // The Id attribute must be present and numeric; otherwise int.Parse throws and the
                // load fails.
                Id = int.Parse(node.GetAttribute(IdProperty, false), CultureInfo.InvariantCulture.NumberFormat);
                levels = info.ListFromXml<Level>(node, LevelListProperty);
            }

            #endregion
        }
    }
}
