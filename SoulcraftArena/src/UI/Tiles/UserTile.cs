/*
 * Represents one player as a tile with a name and a hero icon. Callers set UserId,
 * LastPlayedHeroId, Name and TimeCreated, then call UpdateUser once AssignReferences has found the
 * child controls. CompareTo orders user tiles newest first and passes any other control to the
 * base comparison.
 */
using Delta.UserInterface.Controls;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Equipment;
using System;

namespace SoulcraftArena.UI.Tiles
{
    [UICache]
    public class UserTile : BaseTile, IComparable<BaseControl>
    {
        protected long userId;
        /// <summary>
        /// Virtual properties over protected fields let subclasses react to changes. Here they only
        /// store the value.
        /// </summary>
        public virtual long UserId
        {
            get { return userId; }
            set
            {
                userId = value;
            }
        }

        protected int lastPlayedHeroId;
        public virtual int LastPlayedHeroId
        {
            get { return lastPlayedHeroId; }
            set
            {
                lastPlayedHeroId = value;
            }
        }

        protected String name;
        public virtual String Name
        {
            get { return name; }
            set
            {
                name = value;
            }
        }

        public DateTime TimeCreated { get; set; }

        protected Panel friendIconPanel;
        protected Panel borderPanel;
        protected Label nameLabel;
        protected Panel statusOverlayPanel;
        protected Panel darkOverlayPanel;

        public UserTile()
            : this(false)
        {
        }

        public UserTile(bool constructFromContent)
            : base(constructFromContent)
        {
            contentName = "FriendTile";
            // The values -1, -1 and an empty name mark a tile that has not been filled yet.
            userId = -1;
            lastPlayedHeroId = -1;
            name = "";
        }

        public override void AssignReferences()
        {
            base.AssignReferences();
            friendIconPanel = GetChild<Panel>("FriendIcon");
            borderPanel = GetChild<Panel>("Boarder");
            nameLabel = GetChild<Label>("NameLabel");
            statusOverlayPanel = GetChild<Panel>("StatusOverlay");
            darkOverlayPanel = GetChild<Panel>("DarkenTile");
        }

        public virtual void UpdateUser()
        {
            statusOverlayPanel.Visible = false;

            nameLabel.Text = Name;

            // A hero id above zero that the equipment manager cannot resolve leaves the previous
            // icon in place.
            if (LastPlayedHeroId > 0)
            {
                HeroData element = Program.RootScene.EquipmentManager.Get<HeroData>(LastPlayedHeroId);

                if(element != null)
                {
                    friendIconPanel.DefaultMaterial.Name = element.TileMaterialName;
                }
            }
            else
            {
                // Ids of zero or less, including the initial -1, get a fixed fallback icon.
                friendIconPanel.DefaultMaterial.Name = "TimeSuddendeath";
            }
        }

        public virtual int CompareTo(BaseControl other)
        {
            UserTile friend = other as UserTile;

            if(friend != null)
            {
                // Negating the result reverses the date order: a tile created later compares as
                // smaller and sorts first.
                return -TimeCreated.CompareTo(friend.TimeCreated);
            }

            return base.CompareTo(other);
        }
    }
}
