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
        /// Ein Level in der Lokation.
        /// </summary>
        private class Level : IXmlSavable
        {
            /// <summary>
            /// Der Keyword für die Level.
            /// </summary>
            public const string LevelFileKeyword = "LevelFile";
            /// <summary>
            /// Der Keyword für die Level.
            /// </summary>
            public const string LevelKeyword = "Level";

            /// <summary>
            /// Der Keyword für eine ID.
            /// </summary>
            private const string IdProperty = "Id";
            /// <summary>
            /// Der Keyword für die Liste der Stufen.
            /// </summary>
            private const string TierListProperty = "TierList";


            /// <summary>
            /// Gibt die Level-ID zurück.
            /// </summary>
            public int Id
            {
                get;
                set;
            }

            /// <summary>
            /// Gibt die Menge der Stufen dieses Levels zurück.
            /// </summary>
            public int Count
            {
                get
                {
                    // The number of distinct tiers finished; Add prevents the same tier id from
                    // being counted twice.
                    return tiers.Count;
                }
            }

            /// <summary>
            /// Die Stufen dieses Levels.
            /// </summary>
            private IList<Tier> tiers;


            /// <summary>
            /// Erstellt einen leeren Level.
            /// </summary>
            public Level()
                : this(-1)
            {
            }

            /// <summary>
            /// Erstellt einen Level mit der angegebenen ID.
            /// </summary>
            /// <param name="levelId">Die Level-ID.</param>
            public Level(int levelId)
	        {
                tiers = new List<Tier>();
                Id = levelId;
	        }

            /// <summary>
            /// Fügt eine neue Stufe zu den tiers hinzu.
            /// </summary>
            /// <param name="tierId">Die Stufe.</param>
            public void Add(int tierId)
            {
                // A tier that is already stored is not added again; only a warning is logged, so
                // the count stays correct.
                foreach (Tier tier in tiers)
                {
                    if (tier.Id == tierId)
                    {
                        Log.Warning("You try to add an existing done tier. ID: " + tierId);
                        return;
                    }
                }
                tiers.Add(new Tier(tierId));
            }

            /// <summary>
            /// Setzt den Level, welcher das Level ist, welche der Spieler im begriff ist zu spielen.
            /// </summary>
            /// <param name="tierId">Die Stufe des Levels gespielt wurde.</param>
            public void SetLastPlayedTier(int tierId)
            {
                // When used as a last-played record, only tiers[0] is kept and its id is
                // overwritten.
                if (tiers.Count <= 0)
                {
                    tiers.Add(new Tier(tierId));
                }
                else
                {
                    tiers[0].Id = tierId;
                }
            }

            /// <summary>
            /// Gibt true zurück wenn der Spieler diesen Ort hinter sich hat, sonst false.
            /// </summary>
            /// <param name="tierId">Die Tier mit dieser ID.</param>
            public bool Done(int tierId)
            {
                foreach (Tier tier in tiers)
                {
                    if (tier.Id == tierId)
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Gibt die letzte gespielte Tier zurück.
            /// </summary>
            /// <param name="tierId">Die Stufe.</param>
            public void GetLastPlayedTier(out int tierId)
            {
                // This throws if no tier exists; SetLastPlayedTier guarantees that one does.
                tierId = tiers[0].Id;
            }

            /// <summary>
            /// Gibt die maximale Stufe zurück welche der Spieler freigeschalten hat.
            /// </summary>
            /// <returns>Die maximale Stufe.</returns>
            public int GetMaxUnlockedTier()
            {
                int finishedTier = 0;
                foreach (Tier tier in tiers)
                {
                    finishedTier = Math.Max(finishedTier, tier.Id);
                }
                // This returns one above the highest finished tier. For example, finished tiers 1
                // and 3 give 4; with no tiers it gives 1.
                return finishedTier + 1;
            }

            /// <summary>
            /// Gibt die Anzahl der vollständig besiegten Kapitel zurück.
            /// Ein Kaptiel ist vollständig besiegt wenn die Level
            /// des Kapitel jeweils ein Mal in der Stufe 1, 2 und 3 besiegt wurden.
            /// </summary>
            /// <returns>Die Anzahl der vollständig besiegten Kapitel.</returns>
            public int CompletedChapters()
            {
                int completed = 0;
                int max = 0;
                foreach (Tier tier in tiers)
                {
                    max = MathHelper.Max(max, tier.Id);
                }
                // The array has one slot per tier id from 1 to max. Every stored tier id must be
                // at least 1, because an id of 0 or below would index out of range and throw.
                bool[] completedTiers = new bool[max];
                foreach (Tier tier in tiers)
                {
                    completedTiers[tier.Id - 1] = true;
                }
                // Tiers are grouped in threes: 1-3, 4-6 and so on. For example, tiers {1,2,3,4,5}
                // make max 5, which gives one complete group, so 1 chapter. An incomplete final
                // group is ignored.
                for (int i = 0; i < completedTiers.Length; i+=3)
                {
                    if (i + 2 < completedTiers.Length
                        && completedTiers[i]
                        && completedTiers[i + 1]
                        && completedTiers[i + 2])
                    {
                        ++completed;
                    }
                }
                return completed;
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
            /// Saves the level to xml.
            /// </summary>
            /// <param name="parentNode">The xml node where the information should be saved.</param>
            /// <param name="info">Additional information about the load and save process.</param>
            public XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
            {
                XmlNode node = info.SaveToXml(parentNode, LevelKeyword, this);

                //Speichert den Spielstand.
                if (info.Mode == LoadSaveMode.Save)
                {
                    node.AddAttribute(IdProperty, Id.ToString(CultureInfo.InvariantCulture.NumberFormat));
                    info.ListToXml(node, TierListProperty, tiers);
                }

                return node;
            }

            /// <summary>
            /// Loads the level from xml.
            /// </summary>
            /// <param name="node">The xml node which has the level.</param>
            /// <param name="info">Additional information about the load and save process.</param>
            public void LoadFromXml(XmlNode node, XmlInfo info)
            {
                Id = int.Parse(node.GetAttribute(IdProperty, false), CultureInfo.InvariantCulture.NumberFormat);
                tiers = info.ListFromXml<Tier>(node, TierListProperty);
            }

            #endregion
        }
    }
}
