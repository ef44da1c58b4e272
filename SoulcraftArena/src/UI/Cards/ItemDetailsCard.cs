/*
 * Detail panel that shows one item's name with level, soul price, icon and up to three scaled stat
 * buffs. AssignReferences looks up the named child controls once, for three buff slots and four
 * affected-skill icons, and SetItem then fills them from the item's data, so AssignReferences must
 * run first. Buff values are scaled by item level, tinted by stat group and labelled through
 * localization, while the affected-skill icons are always hidden. Passing a tile instead stores
 * its item and fills the card only when the tile holds one.
 */
using Delta.UserInterface;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Equipment;
using SoulcraftArena.Helpers;
using SoulcraftArena.UI.Tiles;
using System;
using SoulcraftArena.UI.InGame;


namespace SoulcraftArena.UI.Cards
{
    [UICache]
    public class ItemDetailsCard : Panel
    {
        private Panel itemPassiveBlock;

        private Label itemNameLabel;
        private Label itemPriceLabel;

        private Panel itemCardPanel;
        private Panel itemIconPanel;

        /// <summary>
        /// Parallel arrays indexed by buff slot 0 to 2, each filled from children named Buff1 to
        /// Buff3.
        /// </summary>
        private Label[] buffLargeLabels;
        private Panel[] buffSmallPanel;
        private Label[] buffSmallLabels;
        private Label[] buffSmallIcons;

        /// <summary>
        /// Four skill icons, sized apart from the three buff slots.
        /// </summary>
        private Panel[] affectedSkillPanels;


        /// <summary>
        /// Item last set through a tile; the ItemData overload does not update it.
        /// </summary>
        protected ItemData item;
        private ItemShopPanel parentShopPanel;


        public ItemDetailsCard() : this(false)
        {
        }

        public ItemDetailsCard(bool constructFromContent) : base(constructFromContent)
        {
            contentName = "ItemDetailsCardNew";
            HandleInput = false;
        }


        public override void AssignReferences()
        {
            base.AssignReferences();

            itemPassiveBlock = GetChild<Panel>("PassiveBlock", true);

            itemNameLabel = GetChild<Label>("ItemNameLabel", true);
            itemPriceLabel = GetChild<Label>("ItemPriceLabel", true);

            itemCardPanel = GetChild<Panel>("ItemCard", true);
            itemIconPanel = GetChild<Panel>("ItemIcon", true);


            //Assign talent blocks
            int talentCount = 3;
            buffLargeLabels = new Label[talentCount];
            buffSmallIcons = new Label[talentCount];
            buffSmallLabels = new Label[talentCount];
            buffSmallPanel = new Panel[talentCount];
            // Sized for four entries because the second loop below fills all four skill icons,
            // while this loop stops at three.
            affectedSkillPanels = new Panel[4];
            for (int i = 0; i < talentCount; i++)
            {
                int j = i + 1;
                buffLargeLabels[i] = GetChild<Label>("Buff" + j, true);
                buffSmallPanel[i] = GetChild<Panel>("Buff" + j + "Panel", true);
                buffSmallLabels[i] = GetChild<Label>("Buff" + j + "Name", true);
                buffSmallIcons[i] = GetChild<Label>("Buff" + j + "Icon", true);
                affectedSkillPanels[i] = GetChild<Panel>("Skill" + j + "Icon", true);
            }

            //Assign cssseems like not all stat panels are used on this card, this adds the other panels up to the count of 4 always shown next to a skill
            int talentCount1 = 4;
            for (int i = 0; i < talentCount1; i++)
            {
                int j = i + 1;
                affectedSkillPanels[i] = GetChild<Panel>("Skill" + j + "Icon", true);
            }

            GetChild<Panel>("AffectedSkillsPanel", true).Visible = false;

        }

        public void SetItem(ItemData item)
        {
            // The passive block is always hidden.
            itemPassiveBlock.Visible = false;

            itemNameLabel.Text = item.Name + " (" + item.CurrentLevel + ")";
            itemPriceLabel.Text = item.InGameSoulPrice.ToString();

            //Set item card background
            itemCardPanel.DefaultMaterial.Name = "CardTierOne";


            //Set item/hero icon
            itemIconPanel.DefaultMaterial.Name = item.MaterialName;

            //Fill skill slots
            if (item.ScalingStatList != null)
            {

                int talentCount1 = 3;
                for (int i = 0; i < talentCount1; i++)
                {
                    // Slots beyond the item's stat count are hidden; for example two stats leave
                    // slot 2 hidden and show slots 0 and 1.
                    if (i >= item.ScalingStatList.Count)
                    {
                        buffLargeLabels[i].Visible = false;
                        buffSmallPanel[i].Visible = false;
                        buffSmallLabels[i].Visible = false;
                        buffSmallIcons[i].Visible = false;
                        continue;
                    }
                    else
                    {
                        buffLargeLabels[i].Visible = true;
                        buffSmallPanel[i].Visible = true;
                        buffSmallLabels[i].Visible = true;
                        buffSmallIcons[i].Visible = true;
                    }


                    //Calculate values
                    ScalingStat talent = item.ScalingStatList[i];
                    string materialName;
                    // The stat group picks the tint material; a group outside the four listed
                    // falls to the default branch.
                    StatGroup statGroup = ValueHelper.GetStatGroupForScalingStat(talent);


                    switch (statGroup)
                    {


                        case StatGroup.Damage:
                            materialName = "CardAbilityDamage";
                            break;
                        case StatGroup.Regeneration:
                            materialName = "CardAbilityRegeneration";
                            break;
                        case StatGroup.Tank:
                            materialName = "CardAbilityTank";
                            break;
                        case StatGroup.Utility:
                            materialName = "CardAbilityUtility";
                            break;

                        default:
                            materialName = "";
                            break;
                    }


                    ////Calculate template value
                    float value = talent.Value * (0.99f + (0.01f * item.CurrentLevel));

                    //Fill template block data
                    buffLargeLabels[i].Text = value.ToString("0.##");
                    // Both labels show the base value grown by one percent per level above one:
                    // base 10 at level 5 gives 10 × 1.04 = 10.4, shown as "10.4" since the format
                    // keeps at most two decimals, and level 1 leaves it at 10.
                    buffLargeLabels[i].DefaultMaterial.Name = materialName;


                    buffSmallIcons[i].Text = value.ToString("0.##");
                    buffSmallIcons[i].DefaultMaterial.Name = materialName;
                    // The localization key is the stat type's name in lower case, appended to
                    // item_stattype_.
                    buffSmallLabels[i].Text = Localization.Get("item_stattype_" + talent.StatType.ToString().ToLower());


                }
                

            }

            //Set affected skill icons
            int talentCount = 4;
            for (int i = 0; i < talentCount; i++)
            {
                // All affected-skill icons are hidden regardless of the item.
                affectedSkillPanels[i].Visible = false;
            }
        }

        /// <summary>
        /// Virtual overload taking a tile: stores the tile's item and fills the card only if it is
        /// not null.
        /// </summary>
        public virtual void SetItem(ItemTile itemTile)
        {
            item = itemTile.Item;
            if (item != null)
            {
                SetItem(item);
            }
        }
    }
}
