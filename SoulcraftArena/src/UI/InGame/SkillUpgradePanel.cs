/*
 * Displays one skill's three upgrade tiers side by side as columns A, B and C, each with an icon
 * and three stat rows holding a name label and a value label. AssignReferences must run first: it
 * looks up every child control by name and caches the local player's character. UpdateControl then
 * fills the texts from the assigned Skill and colours the tiers by learned state and level. Values
 * come from the skill's ShownStatList when it has entries, and otherwise from the first three
 * skill properties of its current main action. BuySelectedSkill requests a purchase for the
 * skill's slot and closes the panel once the player has no skill points left.
 */
using System;

namespace SoulcraftArena.UI.InGame
{
    using Delta.Utilities.Datatypes;
    using Delta.UserInterface.I18n;
    using SoulcraftArena.Entities.Units.Player;
    using SoulcraftArena.Multiplayer;
    using SoulcraftArena.Multiplayer.Events;
    using SoulcraftArena.Skills;

    /// <summary>
    /// Every control field is dereferenced without null checks, so AssignReferences has to run
    /// before UpdateControl or BuySelectedSkill, and the content must contain all the named
    /// children.
    /// </summary>
    public class SkillUpgradePanel : IngamePanel
    {
        /// <summary>
        /// Set once in AssignReferences from the multiplayer system's own character. It is used for
        /// GetValue in the fallback stat path and for the skill point check after buying.
        /// </summary>
        private BasePlayer player;

        private Delta.UserInterface.Controls.Label headLabel;

        /// <summary>
        /// The three icon panels all show the skill's material. Only their blend colour tells the
        /// tiers apart: half-transparent for tiers not reached, opaque white for reached ones.
        /// </summary>
        private Delta.UserInterface.Controls.Panel iconAPanel;

        private Delta.UserInterface.Controls.Panel iconBPanel;

        private Delta.UserInterface.Controls.Panel iconCPanel;

        /// <summary>
        /// Attribute name labels: the digit is the stat row (1 to 3), and the letter is the tier
        /// column (A, B, C).
        /// </summary>
        private Delta.UserInterface.Controls.Label attribute1ALabel;

        private Delta.UserInterface.Controls.Label attribute2ALabel;

        private Delta.UserInterface.Controls.Label attribute3ALabel;

        private Delta.UserInterface.Controls.Label attribute1BLabel;

        private Delta.UserInterface.Controls.Label attribute2BLabel;

        private Delta.UserInterface.Controls.Label attribute3BLabel;

        private Delta.UserInterface.Controls.Label attribute1CLabel;

        private Delta.UserInterface.Controls.Label attribute2CLabel;

        private Delta.UserInterface.Controls.Label attribute3CLabel;

        /// <summary>
        /// Value labels use the same row and column scheme as the attribute labels, so value2B sits
        /// beside attribute2B.
        /// </summary>
        private Delta.UserInterface.Controls.Label value1ALabel;

        private Delta.UserInterface.Controls.Label value2ALabel;

        private Delta.UserInterface.Controls.Label value3ALabel;

        private Delta.UserInterface.Controls.Label value1BLabel;

        private Delta.UserInterface.Controls.Label value2BLabel;

        private Delta.UserInterface.Controls.Label value3BLabel;

        private Delta.UserInterface.Controls.Label value1CLabel;
        private Delta.UserInterface.Controls.Label value2CLabel;
        private Delta.UserInterface.Controls.Label value3CLabel;

        /// <summary>
        /// While this is null, UpdateControl changes nothing, and the controls keep whatever they
        /// last showed. BuySelectedSkill does not check it and would throw a
        /// NullReferenceException.
        /// </summary>
        public ActiveSkill Skill
        {
            get;
            set;
        }

        /// <summary>
        /// Chains to the other constructor with constructFromContent set to false.
        /// </summary>
        public SkillUpgradePanel() : this(false)
        {
            this.closeOnGamepadB = false;
        }

        public SkillUpgradePanel(bool constructFromContent) : base(constructFromContent)
        {
            // Names the content this panel is built from. The child names looked up in
            // AssignReferences must exist in it.
            this.contentName = "SkillUpgrade";
            this.closeOnGamepadB = false;
        }

        public override void AssignReferences()
        {
            base.AssignReferences();

            // Read only here, so later updates and purchases use whichever character was the own
            // character when references were assigned.
            this.player = MultiplayerSystem.Instance.OwnCharacter;

            // Each lookup uses the exact child name from the content. Renaming a control in the
            // content requires changing the matching string here.
            this.headLabel = this.GetChild<Delta.UserInterface.Controls.Label>("HeadLabel", true);
            this.iconAPanel = this.GetChild<Delta.UserInterface.Controls.Panel>("SkillIconA", true);
            this.iconBPanel = this.GetChild<Delta.UserInterface.Controls.Panel>("SkillIconB", true);
            this.iconCPanel = this.GetChild<Delta.UserInterface.Controls.Panel>("SkillIconC", true);

            this.attribute1ALabel = this.GetChild<Delta.UserInterface.Controls.Label>("AttributeName1A", true);
            this.attribute2ALabel = this.GetChild<Delta.UserInterface.Controls.Label>("AttributeName2A", true);
            this.attribute3ALabel = this.GetChild<Delta.UserInterface.Controls.Label>("AttributeName3A", true);

            this.attribute1BLabel = this.GetChild<Delta.UserInterface.Controls.Label>("AttributeName1B", true);
            this.attribute2BLabel = this.GetChild<Delta.UserInterface.Controls.Label>("AttributeName2B", true);
            this.attribute3BLabel = this.GetChild<Delta.UserInterface.Controls.Label>("AttributeName3B", true);

            this.attribute1CLabel = this.GetChild<Delta.UserInterface.Controls.Label>("AttributeName1C", true);
            this.attribute2CLabel = this.GetChild<Delta.UserInterface.Controls.Label>("AttributeName2C", true);
            this.attribute3CLabel = this.GetChild<Delta.UserInterface.Controls.Label>("AttributeName3C", true);

            this.value1ALabel = this.GetChild<Delta.UserInterface.Controls.Label>("AttributeNumber1A", true);
            this.value2ALabel = this.GetChild<Delta.UserInterface.Controls.Label>("AttributeNumber2A", true);
            this.value3ALabel = this.GetChild<Delta.UserInterface.Controls.Label>("AttributeNumber3A", true);

            this.value1BLabel = this.GetChild<Delta.UserInterface.Controls.Label>("AttributeNumber1B", true);
            this.value2BLabel = this.GetChild<Delta.UserInterface.Controls.Label>("AttributeNumber2B", true);
            this.value3BLabel = this.GetChild<Delta.UserInterface.Controls.Label>("AttributeNumber3B", true);

            this.value1CLabel = this.GetChild<Delta.UserInterface.Controls.Label>("AttributeNumber1C", true);
            this.value2CLabel = this.GetChild<Delta.UserInterface.Controls.Label>("AttributeNumber2C", true);
            this.value3CLabel = this.GetChild<Delta.UserInterface.Controls.Label>("AttributeNumber3C", true);
        }

        /// <summary>
        /// Rebuilds all texts first, then resets every colour to a dimmed baseline, then brightens
        /// tiers according to the skill's state. The colour steps rely on that order.
        /// </summary>
        protected override void UpdateControl()
        {
            base.UpdateControl();

            if (this.Skill != null)
            {
                this.headLabel.Text = Localization.Get(this.Skill.Name);

                this.iconAPanel.DefaultMaterial.Name = this.Skill.MaterialName;
                this.iconBPanel.DefaultMaterial.Name = this.Skill.MaterialName;
                this.iconCPanel.DefaultMaterial.Name = this.Skill.MaterialName;

                // Fallback layout when the skill defines no shown stats. It uses three fixed rows
                // (damage, cooldown and energy cost), with tier A, B and C read from
                // SkillProperties indices 0, 1 and 2. The current action therefore needs at least
                // three properties.
                if (Skill.ShownStatList == null || Skill.ShownStatList.Count == 0)
                {
                    // Label
                    this.attribute1ALabel.Text = Localization.Get("skill_stattype_damage");
                    // The same three localized row names are repeated for every column, so only
                    // the values differ between tiers.
                    this.attribute2ALabel.Text = Localization.Get("skill_stattype_cooldown");
                    this.attribute3ALabel.Text = Localization.Get("skill_stattype_energycost_generic");

                    this.attribute1BLabel.Text = Localization.Get("skill_stattype_damage");
                    this.attribute2BLabel.Text = Localization.Get("skill_stattype_cooldown");
                    this.attribute3BLabel.Text = Localization.Get("skill_stattype_energycost_generic");

                    this.attribute1CLabel.Text = Localization.Get("skill_stattype_damage");
                    this.attribute2CLabel.Text = Localization.Get("skill_stattype_cooldown");
                    this.attribute3CLabel.Text = Localization.Get("skill_stattype_energycost_generic");

                    // Value
                    this.value1ALabel.Text = (this.Skill.MainSkillActionContainer.CurrentSkillAction.SkillProperties[0].GetValue(
                                                 SkillValueType.DamageFlat, this.player) +
                                             this.Skill.MainSkillActionContainer.CurrentSkillAction.SkillProperties[0].GetValue(
                                                 SkillValueType.DamageScaling, this.player)).ToString();

                    // Cooldown for tier A, computed for the cached player like the other fallback
                    // values.
                    this.value2ALabel.Text = this.Skill.MainSkillActionContainer.CurrentSkillAction.SkillProperties[0].GetValue(
                        SkillValueType.Cooldown, this.player).ToString();

                    // Energy cost for tier A, taken from the same property as the tier's damage
                    // and cooldown.
                    this.value3ALabel.Text = this.Skill.MainSkillActionContainer.CurrentSkillAction.SkillProperties[0].GetValue(
                        SkillValueType.EnergyCost, this.player).ToString();


                    // Tier B reads SkillProperties[1] and sums flat and scaling damage the same
                    // way as tier A.
                    this.value1BLabel.Text = (this.Skill.MainSkillActionContainer.CurrentSkillAction.SkillProperties[1].GetValue(
                                                     SkillValueType.DamageFlat, this.player) +
                                                 this.Skill.MainSkillActionContainer.CurrentSkillAction.SkillProperties[1].GetValue(
                                                     SkillValueType.DamageScaling, this.player)).ToString();

                    // Cooldown for tier B, taken from property index 1.
                    this.value2BLabel.Text = this.Skill.MainSkillActionContainer.CurrentSkillAction.SkillProperties[1].GetValue(
                        SkillValueType.Cooldown, this.player).ToString();

                    this.value3BLabel.Text = this.Skill.MainSkillActionContainer.CurrentSkillAction.SkillProperties[1].GetValue(
                        SkillValueType.EnergyCost, this.player).ToString();


                    // Tier C reads SkillProperties[2]; the pattern otherwise matches tiers A and
                    // B.
                    this.value1CLabel.Text = (Skill.MainSkillActionContainer.CurrentSkillAction.SkillProperties[2].GetValue(
                                                     SkillValueType.DamageFlat, this.player) +
                                                 this.Skill.MainSkillActionContainer.CurrentSkillAction.SkillProperties[2].GetValue(
                                                     SkillValueType.DamageScaling, this.player)).ToString();

                    this.value2CLabel.Text = this.Skill.MainSkillActionContainer.CurrentSkillAction.SkillProperties[2].GetValue(
                        SkillValueType.Cooldown, this.player).ToString();

                    // Energy cost for tier C closes the fallback layout. All nine value labels
                    // have been set at this point.
                    this.value3CLabel.Text = this.Skill.MainSkillActionContainer.CurrentSkillAction.SkillProperties[2].GetValue(
                        SkillValueType.EnergyCost, this.player).ToString();
                }
                else
                {
                    // Each of the three rows is filled independently from ShownStatList entries 0,
                    // 1 and 2, and blanked when the list is too short. With two entries, rows 1
                    // and 2 show stats and row 3 is empty. Entries past the third are never shown.
                    if (this.Skill.ShownStatList.Count > 0)
                    {
                        // Label
                        this.attribute1ALabel.Text = this.Skill.ShownStatList[0].ShownName;
                        this.attribute1BLabel.Text = this.Skill.ShownStatList[0].ShownName;
                        this.attribute1CLabel.Text = this.Skill.ShownStatList[0].ShownName;

                        // Value
                        this.value1ALabel.Text = this.Skill.ShownStatList[0].GetShownValue(0, Skill.Caster.Level).ToString();
                        this.value1BLabel.Text = this.Skill.ShownStatList[0].GetShownValue(1, Skill.Caster.Level).ToString();
                        this.value1CLabel.Text = this.Skill.ShownStatList[0].GetShownValue(2, Skill.Caster.Level).ToString();
                    }
                    else
                    {
                        // Label
                        this.attribute1ALabel.Text = "";
                        this.attribute1BLabel.Text = "";
                        this.attribute1CLabel.Text = "";

                        // Value
                        this.value1ALabel.Text = "";
                        this.value1BLabel.Text = "";
                        this.value1CLabel.Text = "";
                    }

                    // Second row, filled from ShownStatList[1] with the same per-tier indices as
                    // the first row.
                    if (this.Skill.ShownStatList.Count > 1)
                    {
                        // Label
                        this.attribute2ALabel.Text = this.Skill.ShownStatList[1].ShownName;
                        this.attribute2BLabel.Text = this.Skill.ShownStatList[1].ShownName;
                        this.attribute2CLabel.Text = this.Skill.ShownStatList[1].ShownName;

                        // Value
                        this.value2ALabel.Text = this.Skill.ShownStatList[1].GetShownValue(0, Skill.Caster.Level).ToString();
                        this.value2BLabel.Text = this.Skill.ShownStatList[1].GetShownValue(1, Skill.Caster.Level).ToString();
                        this.value2CLabel.Text = this.Skill.ShownStatList[1].GetShownValue(2, Skill.Caster.Level).ToString();
                    }
                    else
                    {
                        // Label
                        this.attribute2ALabel.Text = "";
                        this.attribute2BLabel.Text = "";
                        this.attribute2CLabel.Text = "";

                        // Value
                        this.value2ALabel.Text = "";
                        this.value2BLabel.Text = "";
                        this.value2CLabel.Text = "";
                    }

                    // Third row, filled from ShownStatList[2] when at least three entries exist.
                    if (this.Skill.ShownStatList.Count > 2)
                    {
                        // Label
                        this.attribute3ALabel.Text = this.Skill.ShownStatList[2].ShownName;
                        this.attribute3BLabel.Text = this.Skill.ShownStatList[2].ShownName;
                        this.attribute3CLabel.Text = this.Skill.ShownStatList[2].ShownName;

                        // Value
                        this.value3ALabel.Text = this.Skill.ShownStatList[2].GetShownValue(0, Skill.Caster.Level).ToString();
                        this.value3BLabel.Text = this.Skill.ShownStatList[2].GetShownValue(1, Skill.Caster.Level).ToString();
                        this.value3CLabel.Text = this.Skill.ShownStatList[2].GetShownValue(2, Skill.Caster.Level).ToString();
                    }
                    else
                    {
                        // Label
                        this.attribute3ALabel.Text = "";
                        this.attribute3BLabel.Text = "";
                        this.attribute3CLabel.Text = "";

                        // Value
                        this.value3ALabel.Text = "";
                        this.value3BLabel.Text = "";
                        this.value3CLabel.Text = "";
                    }
                }

                // Baseline: every icon and label starts as half-transparent white. The branches
                // below only overwrite what should stand out, and anything they skip stays dimmed.
                this.iconAPanel.DefaultMaterial.BlendColor = new Color(Color.White, 0.5f);
                this.iconBPanel.DefaultMaterial.BlendColor = new Color(Color.White, 0.5f);
                this.iconCPanel.DefaultMaterial.BlendColor = new Color(Color.White, 0.5f);

                // Row labels of tier A are dimmed here, before the state check decides their final
                // colour.
                this.attribute1ALabel.FontColor = new Color(Color.White, 0.5f);
                this.attribute2ALabel.FontColor = new Color(Color.White, 0.5f);
                this.attribute3ALabel.FontColor = new Color(Color.White, 0.5f);

                this.attribute1BLabel.FontColor = new Color(Color.White, 0.5f);
                this.attribute2BLabel.FontColor = new Color(Color.White, 0.5f);
                this.attribute3BLabel.FontColor = new Color(Color.White, 0.5f);

                this.attribute1CLabel.FontColor = new Color(Color.White, 0.5f);
                this.attribute2CLabel.FontColor = new Color(Color.White, 0.5f);
                this.attribute3CLabel.FontColor = new Color(Color.White, 0.5f);

                // Value labels of tier A get the same dimmed baseline as their names.
                this.value1ALabel.FontColor = new Color(Color.White, 0.5f);
                this.value2ALabel.FontColor = new Color(Color.White, 0.5f);
                this.value3ALabel.FontColor = new Color(Color.White, 0.5f);

                // Tier B values start dimmed and are raised only when the skill level reaches the
                // matching threshold.
                this.value1BLabel.FontColor = new Color(Color.White, 0.5f);
                this.value2BLabel.FontColor = new Color(Color.White, 0.5f);
                this.value3BLabel.FontColor = new Color(Color.White, 0.5f);

                this.value1CLabel.FontColor = new Color(Color.White, 0.5f);
                this.value2CLabel.FontColor = new Color(Color.White, 0.5f);
                this.value3CLabel.FontColor = new Color(Color.White, 0.5f);

                // Unlearned skill: tier A text turns yellow and its icon stays dimmed. Tiers B and
                // C stay dimmed.
                if (this.Skill.Learned == false)
                {
                    this.attribute1ALabel.FontColor = Color.Yellow;
                    this.attribute2ALabel.FontColor = Color.Yellow;
                    this.attribute3ALabel.FontColor = Color.Yellow;

                    this.value1ALabel.FontColor = Color.Yellow;
                    this.value2ALabel.FontColor = Color.Yellow;
                    this.value3ALabel.FontColor = Color.Yellow;
                }
                else
                {
                    // The level checks cascade, so a later block overwrites the yellow set by an
                    // earlier one. With SkillLevel 1, tiers A and B end up white with opaque
                    // icons, and tier C ends yellow with a dimmed icon. With SkillLevel 2 or more,
                    // all three tiers are white. A learned skill with a negative level keeps every
                    // tier dimmed.
                    if (this.Skill.SkillLevel >= 0)
                    {
                        this.attribute1ALabel.FontColor = Color.White;
                        this.attribute2ALabel.FontColor = Color.White;
                        this.attribute3ALabel.FontColor = Color.White;

                        this.value1ALabel.FontColor = Color.White;
                        this.value2ALabel.FontColor = Color.White;
                        this.value3ALabel.FontColor = Color.White;

                        this.iconAPanel.DefaultMaterial.BlendColor = Color.White;

                        // Tier B is marked yellow here, and it stays yellow unless the level check
                        // below reaches 1 or more.
                        this.attribute1BLabel.FontColor = Color.Yellow;
                        this.attribute2BLabel.FontColor = Color.Yellow;
                        this.attribute3BLabel.FontColor = Color.Yellow;

                        this.value1BLabel.FontColor = Color.Yellow;
                        this.value2BLabel.FontColor = Color.Yellow;
                        this.value3BLabel.FontColor = Color.Yellow;
                    }

                    // Level 1 or more: tier B becomes white and opaque, and tier C is marked
                    // yellow.
                    if (this.Skill.SkillLevel >= 1)
                    {
                        this.attribute1BLabel.FontColor = Color.White;
                        this.attribute2BLabel.FontColor = Color.White;
                        this.attribute3BLabel.FontColor = Color.White;

                        this.value1BLabel.FontColor = Color.White;
                        this.value2BLabel.FontColor = Color.White;
                        this.value3BLabel.FontColor = Color.White;

                        this.iconBPanel.DefaultMaterial.BlendColor = Color.White;

                        // Tier C text turns yellow while its icon stays at the dimmed baseline,
                        // unless the level reaches 2.
                        this.attribute1CLabel.FontColor = Color.Yellow;
                        this.attribute2CLabel.FontColor = Color.Yellow;
                        this.attribute3CLabel.FontColor = Color.Yellow;

                        this.value1CLabel.FontColor = Color.Yellow;
                        this.value2CLabel.FontColor = Color.Yellow;
                        this.value3CLabel.FontColor = Color.Yellow;
                    }

                    // Level 2 or more brightens tier C. No higher tier exists, so nothing is
                    // marked yellow after it.
                    if (this.Skill.SkillLevel >= 2)
                    {
                        this.attribute1CLabel.FontColor = Color.White;
                        this.attribute2CLabel.FontColor = Color.White;
                        this.attribute3CLabel.FontColor = Color.White;

                        this.value1CLabel.FontColor = Color.White;
                        this.value2CLabel.FontColor = Color.White;
                        this.value3CLabel.FontColor = Color.White;

                        this.iconCPanel.DefaultMaterial.BlendColor = Color.White;
                    }
                }
            }
        }

        /// <summary>
        /// Reads Skill.Type without a null check, so Skill must be set before calling this. Common
        /// slot skills return at once, and nothing is requested for them.
        /// </summary>
        public void BuySelectedSkill()
        {
            if (this.Skill.Type == SkillSlotType.Common)
            {
                return;
            }

            // A client sends a TryBuySkillEvent carrying the own character and the slot type as an
            // int. Every other mode calls TryBuySkill on the own character directly with the same
            // int.
            if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client)
            {
                MultiplayerSystem.Instance.EventManager.AddSendEvent(new TryBuySkillEvent(MultiplayerSystem.Instance.OwnCharacter, (int)this.Skill.Type));
            }
            else
            {
                MultiplayerSystem.Instance.OwnCharacter.TryBuySkill((int)this.Skill.Type);
            }

            // Uses the cached player's SkillPoints, read right after the request. ToggleOpenClose
            // closes the panel when the count is zero or negative. With points left, the panel
            // stays open for further purchases.
            if (this.player.SkillPoints <= 0)
            {
                this.ToggleOpenClose();
            }
        }
    }
}
