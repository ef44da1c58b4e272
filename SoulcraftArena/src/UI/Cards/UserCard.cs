/*
 * Shows a friend entry as a Panel bound to the "FriendCard" content. AssignReferences looks up the
 * named child controls into fields. UpdateInfo must run after that, because it uses those fields.
 * UpdateInfo hides the message, wins and hero-count parts, writes Name and shows at most one hero:
 * LastPlayedHeroId, in the first slot. FillHeroes switches a single slot's visibility and tile
 * material.
 */
using Delta.UserInterface.Base;
using Delta.UserInterface.Content;
using Delta.UserInterface.Controls;
using Delta.UserInterface.Controls.Card;
using Delta.UserInterface.LayoutProperties;
using SoulcraftArena.Helpers;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.UI.Controls;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Equipment;

namespace SoulcraftArena.UI.Cards
{
    /// <summary>
    /// Friend card: shows a name and the last played hero, loaded from the "FriendCard" content.
    /// </summary>
    [UICache]
    public class UserCard : Panel
    {
        protected Panel heroesPanel;
        /// <summary>
        /// Hero1 to Hero8 are stored in that order, so index 0 is Hero1. Indexes into this array
        /// must fall in 0–7.
        /// </summary>
        private Panel[] heroPanels;

        protected Panel messagePanel;
        protected Label messageLabel;

        protected Label friendNameLabel;

        protected Panel friendIconPanel, friendIconBorderPanel;

        protected Label levelLabel;
        protected Label winsLabel, winsNumberLabel;
        protected Label heroesLabel, heroesNumberLabel;
        
        public string Name { get; set; }
        
        public int LastPlayedHeroId { get; set; }
        public long UserId { get; set; }

        /// <summary>
        /// The parameterless constructor passes false for constructFromContent.
        /// </summary>
        public UserCard() : this(false) { }

        public UserCard(bool constructFromContent) : base(constructFromContent)
        {
            this.contentName = "FriendCard";
            
            // -1 marks an unknown user and no last played hero; UpdateInfo only looks up hero ids
            // above 0.
            this.UserId = -1;
            this.LastPlayedHeroId = -1;
            this.Name = "";
        }

        public override void AssignReferences()
        {
            base.AssignReferences();
            
            this.heroesPanel = GetChild<Panel>("HeroesPanel", true);
            // All eight lookups use the same second argument, true, as every other GetChild call
            // here.
            this.heroPanels = new Panel[]
            {
                GetChild<Panel>("Hero1", true),
                GetChild<Panel>("Hero2", true),
                GetChild<Panel>("Hero3", true),
                GetChild<Panel>("Hero4", true),
                GetChild<Panel>("Hero5", true),
                GetChild<Panel>("Hero6", true),
                GetChild<Panel>("Hero7", true),
                GetChild<Panel>("Hero8", true)
            };
            
            this.messagePanel = GetChild<Panel>("MessagePanel", true);
            this.messageLabel = GetChild<Label>("MessageLabel", true);
            
            // The lookup key must match the content's child name exactly as written.
            this.friendNameLabel = GetChild<Label>("FirendName", true);

            this.friendIconPanel = GetChild<Panel>("FriendIcon", true);
            this.friendIconBorderPanel = GetChild<Panel>("FriendIconBorder", true);

            this.levelLabel = GetChild<Label>("LevelLabel", true);
            this.winsLabel = GetChild<Label>("WinsLabel", true);
            this.winsNumberLabel = GetChild<Label>("WinsNumber", true);
            this.heroesLabel = GetChild<Label>("HeroesLabel", true);
            this.heroesNumberLabel = GetChild<Label>("HeroesNumber", true);
        }

        /// <summary>
        /// Hides message, win and hero-count parts and clears all eight hero slots, then shows only
        /// the name and, when known, the last played hero in slot 0.
        /// </summary>
        public virtual void UpdateInfo()
        {
            this.messagePanel.Visible = false;
            this.winsLabel.Visible = false;
            this.winsNumberLabel.Visible = false;
            this.heroesLabel.Visible = false;
            this.heroesNumberLabel.Visible = false;
            
            // Both values passed are zero. Because the label is passed by ref, the helper may
            // replace the field itself.
            UIHelper.SetupLevelCircle(0, 0, ref this.levelLabel);
            
            // Every slot is cleared first, so a hero shown by an earlier call does not remain.
            for (int i = 0; i < this.heroPanels.Length; i++)
                this.FillHeroes(i, null);
            
            this.friendNameLabel.Text = this.Name;
            
            // Ids of 0 or below, including the constructor's -1, leave all eight slots hidden.
            if (this.LastPlayedHeroId > 0)
            {
                HeroData lastPlayedHeroData = Program.RootScene.EquipmentManager.Get<HeroData>(this.LastPlayedHeroId);
                // If the lookup yields null, FillHeroes keeps slot 0 hidden.
                FillHeroes(0, lastPlayedHeroData);
            }
        }

        /// <summary>
        /// A null hero hides the slot. The index must lie within the eight slots.
        /// </summary>
        protected void FillHeroes(int index, HeroData data)
        {
            // The material name is written only for a non-null hero. A hidden slot keeps whatever
            // material name it had before.
            this.heroPanels[index].Visible = (data != null);
            
            if (data != null)
            {
                this.heroPanels[index].DefaultMaterial.Name = data.TileMaterialName;
            }
        }
    }
}
