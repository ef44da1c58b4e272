/*
 * Displays one progression reward as a chest picture with a level label, and lets the player claim
 * it. Assigning Reward or ShowLevelLabel rebuilds the look through UpdateReward, which chooses a
 * material from the locked flag, the claimed flag and the reward type. AssignReferences must have
 * run before a non-null reward is styled, because UpdateReward writes to the level label looked up
 * there. ClaimReward sends the claim to the server and marks the reward claimed locally.
 */
using Delta;
using Delta.UserInterface.Controls;
using Delta.Utilities.Authentication;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Rewards;
using Delta.UserInterface.I18n;

namespace SoulcraftArena.UI.Tiles
{
    [UICache]
    public class RewardTile : BaseTile
    {
        private BaseReward reward;
        public BaseReward Reward
        {
            get
            {
                return reward;
            }
            set
            {
                reward = value;

                // With a null reward this does nothing, so the previous picture and label stay.
                UpdateReward();
            }
        }

        /// <summary>
        /// Changing IsLocked does not restyle the tile; set it before Reward, or call UpdateReward
        /// after.
        /// </summary>
        public bool IsNotification { get; set; }
        public bool IsLocked { get; set; }

        private bool showLevelLabel;
        public bool ShowLevelLabel
        {
            get
            {
                return showLevelLabel;
            }
            set
            {
                showLevelLabel = value;
                UpdateReward();
            }
        }

        private Label levelLabel;

        public RewardTile()
            : this(false)
        {
        }

        public RewardTile(bool constructFromContent)
            :base(constructFromContent)
        {
            // Names the content layout to load; AssignReferences expects it to contain a child
            // label called LevelLabel.
            contentName = "UnlockTile";
            HandleInput = true;
            Selectable = true;
            // Assigned to the field, not the property, so the constructor does not call
            // UpdateReward before the child controls are looked up.
            showLevelLabel = true;
        }

        public override void AssignReferences()
        {
            base.AssignReferences();
            contentPanel.Visible = true;
            levelLabel = GetChild<Label>("LevelLabel");
        }

        public void UpdateReward()
        {
            if(reward != null)
            {
                levelLabel.Text = reward.RewardLevel.ToString();
                // The level text is always filled in; ShowLevelLabel only hides or shows it.
                levelLabel.Visible = ShowLevelLabel;

                // Locked wins over claimed: a locked reward shows its locked chest even if
                // IsClaimed is true. Reward types without a case keep the previous material.
                if (IsLocked)
                {
                    switch (reward.RewardType)
                    {
                        case RewardTypes.GoldReward:
                            contentPanel.DefaultMaterial.Name = "ProgressChestGoldLocked";
                            break;
                        case RewardTypes.HeroReward:
                            contentPanel.DefaultMaterial.Name = "ProgressChestHeroLocked";
                            break;
                        case RewardTypes.ItemReward:
                            contentPanel.DefaultMaterial.Name = "ProgressChestItemsLocked";
                            break;
                        case RewardTypes.TitanReward:
                            contentPanel.DefaultMaterial.Name = "ProgressChestTitanLocked";
                            break;
                    }
                }
                else if(reward.IsClaimed)
                {
                    // Every claimed reward shares one open-chest picture regardless of its type.
                    contentPanel.DefaultMaterial.Name = "ProgressChestOpen";
                }
                else
                {
                    switch (reward.RewardType)
                    {
                        case RewardTypes.GoldReward:
                            contentPanel.DefaultMaterial.Name = "ProgressChestGold";
                            break;
                        case RewardTypes.HeroReward:
                            contentPanel.DefaultMaterial.Name = "ProgressChestHero";
                            break;
                        case RewardTypes.ItemReward:
                            contentPanel.DefaultMaterial.Name = "ProgressChestItems";
                            break;
                        case RewardTypes.TitanReward:
                            contentPanel.DefaultMaterial.Name = "ProgressChestTitan";
                            break;
                    }
                }
            }
        }

        public void ClaimReward()
        {
            // Locked rewards are ignored silently, with no message or network call.
            if (IsLocked)
            {
                return;
            }

            // When CheckOnlineState returns false nothing is sent and IsClaimed stays as it was.
            if (Program.RootScene.CheckOnlineState())
            {
                Program.RootScene.ActivateWaitLock();
                Program.RootScene.NetworkClient.SendClaimReward(Reward, Program.RootScene.TrackingInfo);

                // The tile picture is not refreshed here; call UpdateReward to show the open chest.
                Reward.IsClaimed = true;
            }
        }
    }
}
