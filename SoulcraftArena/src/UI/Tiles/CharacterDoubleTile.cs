/*
 * A wide tile for a character, showing the hero's wide tile image in the CharacterPicture child.
 */
using Delta.UserInterface.Base;
using Delta.UserInterface.Commands;
using Delta.UserInterface.Controls;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Player;

namespace SoulcraftArena.UI.Tiles
{
    [UICache]
    public class CharacterDoubleTile : BaseDoubleTile
    {
        public CharacterData CharacterData { get; set; }

        public CharacterDoubleTile() : this(false)
        {
        }

        public CharacterDoubleTile(bool constructFromContent)
            : base(constructFromContent)
        {
        }

        public override void AssignReferences()
        {
            base.AssignReferences();
            // Replaces the ItemIcon panel found by the base with the CharacterPicture child, so
            // later material changes go to that picture.
            this.contentPanel = this.GetChild<Panel>("CharacterPicture");
            if (this.contentPanel != null)
            {
                this.contentPanel.Visible = true;
            }
        }

        public override void UpdateEquipmentState()
        {
            base.UpdateEquipmentState();
            if (this.CharacterData != null)
            {
                // Runs after the base reset, so the hero's wide picture is set again each time the
                // equipped state changes.
                this.contentPanel.DefaultMaterial.Name = this.CharacterData.HeroData.WideTileMaterialName;
            }
        }
    }
}
