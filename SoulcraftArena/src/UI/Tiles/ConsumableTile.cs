using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Billing.Shop;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Skills;
using SoulcraftArena.UI.InGame;

namespace SoulcraftArena.UI.Tiles
{
    [UICache]
    public class ConsumableTile : BaseTile
    {
        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether this instance is info tile.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is info tile; otherwise, <c>false</c>.
        /// </value>
        public bool IsInfo { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is revive tile.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is revive tile; otherwise, <c>false</c>.
        /// </value>
        public bool IsRevive { get; set; }

        /// <summary>
        /// Gets or sets the skill.
        /// </summary>
        /// <value>
        /// The skill.
        /// </value>
        public ActiveSkill Skill { get; set; }

        /// <summary>
        /// Gets or sets the gold shop panel.
        /// </summary>
        /// <value>
        /// The gold shop panel.
        /// </value>
        public GoldShopPanel GoldShopPanel { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ConsumableTile"/> class.
        /// </summary>
        public ConsumableTile()
            : this(false)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConsumableTile"/> class.
        /// </summary>
        /// <param name="constructFromContent">
        /// if set to <c>true</c> [construct from content].
        /// </param>
        public ConsumableTile(bool constructFromContent)
            : base(constructFromContent)
        {
            Selectable = true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Resets every overlay, then picks one content material; an info tile wins over revive,
        /// and revive wins over a skill.
        /// </summary>
        public void UpdateConsumable()
        {
            // Safe to call before references are assigned; nothing is changed then.
            if (contentPanel == null)
            {
                return;
            }

            // Price, count, lock and sale overlays are hidden so a reused tile keeps nothing from
            // an earlier use.
            contentPanel.Visible = true;
            priceLabel.Visible = false;
            numberLabel.Visible = false;
            lockedPanel.Visible = false;
            if (salePanel != null)
            {
                salePanel.Visible = false;
            }

            if (IsInfo) 
            {
                contentPanel.DefaultMaterial.Name = "HelpbuttonInfoNormal";
            }
            else if (IsRevive)
            {
                contentPanel.DefaultMaterial.Name = "IngamebuttonContentRevive";
            }
            else if (Skill != null)
            {
                contentPanel.DefaultMaterial.Name = Skill.MaterialName;
            }
        }

        /// <summary>
        /// Called each frame; only acts while the own character exists.
        /// </summary>
        protected override void UpdateControl()
        {
            base.UpdateControl();

            if (MultiplayerSystem.Instance.OwnCharacter != null)
            {
                // The skill at index 5 of the own character's skill list is always greyed out, and
                // an open gold shop is closed while the character is alive.
                if (Skill == MultiplayerSystem.Instance.OwnCharacter.SkillSystem.Skills[5])
                {
                    notOwnedPanel.Visible = true;
                    soulsPanel.Visible = false;
                    if (GoldShopPanel != null && GoldShopPanel.Visible && !MultiplayerSystem.Instance.OwnCharacter.IsDead)
                    {
                        GoldShopPanel.ToggleOpenClose();
                    }
                }
                else if (IsRevive && !MultiplayerSystem.Instance.OwnCharacter.IsDead)
                {
                    notOwnedPanel.Visible = true;
                    soulsPanel.Visible = false;
                    if (GoldShopPanel != null && GoldShopPanel.Visible)
                    {
                        GoldShopPanel.ToggleOpenClose();
                    }
                }
                else
                {
                    notOwnedPanel.Visible = false;
                    soulsPanel.Visible = false;
                }
            }
        }

        #endregion
    }
}
