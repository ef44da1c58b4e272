/*
 * Draws a titan on a wide double tile. AssignReferences swaps the content panel for the
 * CharacterPicture child. UpdateEquipmentState then paints the titan's wide material and dims the
 * tile when the user entry has owner id -1 and is not equipped.
 */
using Delta;
using Delta.UserInterface.Controls;
using Delta.Utilities.Authentication;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Rewards;
using SoulcraftArena.Equipment;
using SoulcraftArenaServerDatatypes.Equipment;

namespace SoulcraftArena.UI.Tiles
{
    [UICache]
    public class TitanDoubleTile : BaseDoubleTile
    {
        public int ProductId { get; set; }

        public TitanData TitanData;
        public UserEquipmentData TitanUserData;

        public bool IsLocked
        {
            get
            {
                // The tile is locked when there is no user data or when its owner id is -1.
                return TitanUserData == null || TitanUserData.EquipmentOwnerId == -1;
            }
        }

        public TitanDoubleTile()
            : this(false)
        {
        }

        public TitanDoubleTile(bool constructFromContent)
            : base(constructFromContent)
        {
        }

        public override void UpdateEquipmentState()
        {
            base.UpdateEquipmentState();
            // TitanData must be set before this call because it is read without a null check.
            contentPanel.DefaultMaterial.Name = TitanData.WideTileMaterialName;


            if (TitanUserData != null && TitanUserData.EquipmentOwnerId == -1 && !IsEquipped)
            {
                contentPanel.Transparency = 0.5f;
            }
            else
            {
                contentPanel.Transparency = 0;       
            }
        }

        public override void AssignReferences()
        {
            base.AssignReferences();
            // Replaces the panel that the base assigned, so later material writes go to the
            // picture child.
            contentPanel = GetChild<Panel>("CharacterPicture");
            contentPanel.Visible = true;
        }
    }
}
