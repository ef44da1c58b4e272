/*
 * Animates reward counters for experience, souls and gold. Each package holds a total, and every
 * Tick shows a shared fraction of that total, rising from 0 to 1. Adding a package restarts the
 * fraction at 0. Tick raises the fraction and rebuilds the per-type current and total sums from
 * scratch. Once the fraction reaches 1, the packages are dropped after that tick's sums are built.
 */
using Delta.Engine;
using Delta.Utilities.Helpers;
using System.Collections.Generic;
using System.Linq;

namespace SoulcraftArena.UI.Scenes
{
    /// <summary>
    /// Current is written by PlayerStatPackageManager.Tick and starts at 0.
    /// </summary>
    public class PlayerStatPackage
    {
        public PlayerStatPackageType Type { get; set; }
        public long Current { get; set; }
        public long Total { get; set; }

        public PlayerStatPackage(PlayerStatPackageType type, long total)
        {
            this.Type = type;
            this.Total = total;
        }
    }
    
    public class PlayerStatPackageManager
    {
        /// <summary>
        /// Fraction gained per unit of Time.TickDelta, so a full count takes 2 of those units, or
        /// two seconds when TickDelta is in seconds.
        /// </summary>
        private const float CurrencyCountingSpeed = 0.5f;

        /// <summary>
        /// Shared progress from 0 to 1. Starting at 1 means nothing counts up until a package
        /// arrives.
        /// </summary>
        private float currentCountingValue;

        private List<PlayerStatPackage> playerStatPackages;

        public long CurrentXP { get; private set; }
        public long TotalXP { get; private set; }

        public long CurrentSoul { get; private set; }
        public long TotalSoul { get; private set; }

        public long CurrentGold { get; private set; }
        public long TotalGold { get; private set; }

        public PlayerStatPackageManager()
        {
            playerStatPackages = new List<PlayerStatPackage>();
            currentCountingValue = 1.0f;
        }

        public void AddPlayerStatPackage(PlayerStatPackage playerStatPackage)
        {
            playerStatPackages.Add(playerStatPackage);
            // Every addition restarts the count for all packages, including ones already partly
            // counted.
            currentCountingValue = 0.0f;
        }

        public void ClearStatPackages()
        {
            playerStatPackages.Clear();
            currentCountingValue = 1.0f;
        }

        public void Tick()
        {
            // The sums are rebuilt every tick, so after the packages are cleared all six read 0
            // from the next tick on.
            CurrentXP = 0;
            TotalXP = 0;

            CurrentSoul = 0;
            TotalSoul = 0;

            CurrentGold = 0;
            TotalGold = 0;

            //count up the current values
            if (currentCountingValue < 1.0f)
            {
                currentCountingValue += Time.TickDelta * CurrencyCountingSpeed;
                currentCountingValue = MathHelper.Min(1.0f, currentCountingValue);
            }

            //update values with current values
            foreach (var item in playerStatPackages)
            {
                // Current is Total times progress, truncated: a total of 250 at progress 0.3 shows
                // 75.
                item.Current = (int)(item.Total * currentCountingValue);

                switch (item.Type)
                {
                    case PlayerStatPackageType.Experience:
                        CurrentXP += item.Current;
                        TotalXP += item.Total;
                        break;
                    case PlayerStatPackageType.Soul:
                        CurrentSoul += item.Current;
                        TotalSoul += item.Total;
                        break;
                    case PlayerStatPackageType.Gold:
                        CurrentGold += item.Current;
                        TotalGold += item.Total;
                        break;
                }
            }

            //clear values
            if(currentCountingValue == 1)
            {
                playerStatPackages.Clear();
            }
        }
    }
}
