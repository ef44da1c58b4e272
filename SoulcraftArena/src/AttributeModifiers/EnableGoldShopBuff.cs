#region Using Statements


using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Multiplayer;

#endregion

namespace SoulcraftArena.AttributeModifiers
{
    /// <summary>
    /// A buff that enables the gold shop for the player.
    /// </summary>
    public class EnableGoldShopBuff : BaseBuff
    {
        #region Constructor

        /// <summary>
        /// Creates a new instance of the <see cref="EnableGoldShopBuff"/> class.
        /// </summary>
        public EnableGoldShopBuff()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Activates this modifier on the given target.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns>true if this instance was activated; otherwise, false.</returns>
        public override bool Activate(BaseUnit target)
        {
            // Nothing changes when the base refuses activation, so a failed activation never opens
            // the shop.
            if (!base.Activate(target)) return false;

            BasePlayer p = target as BasePlayer;

            if (p != null)
            {
                // Only the local player's own character gets the flag; buffs on remote players
                // leave their shop state alone.
                if (p == MultiplayerSystem.Instance.OwnCharacter)
                {
                    p.GoldShopEnabled = true;
                }
            }

            return true;
        }

        /// <summary>
        /// Deactivates this modifier.
        /// </summary>
        public override void Deactivate()
        {
            // Clears the flag before base.Deactivate runs, while Target is still in use here.
            BasePlayer p = Target as BasePlayer;
            if (p != null)
            {
                if (p == MultiplayerSystem.Instance.OwnCharacter)
                {
                    // Pairs with Activate, so the shop closes for the local character only.
                    p.GoldShopEnabled = false;
                }
            }
            base.Deactivate();
        }

        #endregion
    }
}
