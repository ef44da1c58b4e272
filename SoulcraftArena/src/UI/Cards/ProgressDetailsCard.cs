/*
 * Shows one progress reward as a card, picking a title text and icon material from the reward type
 * and from whether the card is a notification, locked, claimed or still open, then filling the
 * level and description labels. Setting Reward does all of this at once, so AssignReferences must
 * already have run, because UpdateReward writes into the child labels and panel it looks up and
 * restores the icon size it records. Drawing and updating also handle an optional preview model or
 * effect, which replace the panel's normal drawing while either is present. UpdateReward clears
 * both.
 */
using Delta.Rendering.Models; // Model
using Delta.UserInterface.Base; // BaseElement
using Delta.UserInterface.Controls; // Panel, Label
using Delta.UserInterface.I18n; // Localization
using Delta.Utilities.Datatypes; // Matrix, Vector
using Delta.Utilities.Helpers.Preloading; // UICacheAttribute
using SoulcraftArena.Equipment; //TitanData
using SoulcraftArena.Helpers;
using SoulcraftArena.Rewards; //BaseReward, RewardTypes

namespace SoulcraftArena.UI.Cards
{
	[UICache]
    public class ProgressDetailsCard : Panel
	{
		public BaseReward Reward
		{
			get
			{
				return reward;
			}

			// The setter refreshes the card right away, but changing IsNotification or IsLocked
			// does not, so set those flags before assigning Reward.
			set
			{
				reward = value;
				UpdateReward();
			}
		}

		/// <summary>
		/// Read only in UpdateReward, where it gives the same locked chest look as IsLocked.
		/// </summary>
		public bool IsNotification
		{
			get;
			set;
		}

		public bool IsLocked
		{
			get;
			set;
		}

		private BaseReward reward;

		private Model previewModel;

		private Effects.EditorEffect previewEffect;


		private Label titleLabel;

		private Panel imagePanel;

		private Label unlockLabel;

		private Label levelLabel;

		public ProgressDetailsCard()
			: this(false)
		{
		}

		public ProgressDetailsCard(bool constructFromContent)
			: base(constructFromContent)
		{
			contentName = "UnlockCard";
			HandleInput = true;
			// A fixed rotation about Z followed by a translation. The preview methods put a
			// per-unit scale matrix in front of it to form modelRenderMatrix.
			modelTransform = Matrix.CreateRotationZ(117.0f) * Matrix.CreateTranslation(new Delta.Utilities.Datatypes.Vector(5.14f, -1.52f, -0.45f));
		}

		public override void AssignReferences()
		{
			base.AssignReferences();
			titleLabel = GetChild<Label>("ChestLabel", true);
			imagePanel = GetChild<Panel>("ChestIcon", true);
			levelLabel = GetChild<Label>("LevelLabel", true);
			unlockLabel = GetChild<Label>("DescriptionLabel", true);
			// A default text only, because UpdateReward rewrites this label for every reward.
			unlockLabel.Text = Localization.Get("unlock_at_level");
			// Recorded once from the layout so UpdateReward can restore it after a claimed hero or
			// titan reward has halved the icon height.
			originalIconScale = imagePanel.Size;
		}

		private void UpdateReward()
		{
			// Clearing both previews makes DrawControl fall back to the normal panel drawing.
			previewModel = null;
			previewEffect = null;
			// Undoes the half height a previously shown claimed hero or titan reward may have
			// left.
			imagePanel.Size = originalIconScale;
			// The notification and locked flags take precedence over IsClaimed, so a claimed
			// reward still shows the locked chest when either flag is set.
			if (IsNotification || IsLocked)
			{
				// A reward type outside these four cases leaves the title and icon from the
				// previous reward.
				switch (reward.RewardType)
				{
					case RewardTypes.GoldReward:
						titleLabel.Text = Localization.Get("gold_chest");
						imagePanel.DefaultMaterial.Name = "ProgressChestGoldLocked";
						break;
					case RewardTypes.HeroReward:
						titleLabel.Text = Localization.Get("hero_chest");
						imagePanel.DefaultMaterial.Name = "ProgressChestHeroLocked";
						break;
					case RewardTypes.ItemReward:
						titleLabel.Text = Localization.Get("item_chest");
						imagePanel.DefaultMaterial.Name = "ProgressChestItemsLocked";
						break;
					case RewardTypes.TitanReward:
						titleLabel.Text = Localization.Get("titan_chest");
						imagePanel.DefaultMaterial.Name = "ProgressChestTitanLocked";
						break;
				}
			}
			else if (reward.IsClaimed)
			{
				switch (reward.RewardType)
				{
					case RewardTypes.GoldReward:
						// For example, a RewardValue of 500 gives "500 " followed by the localized
						// gold text.
						titleLabel.Text = reward.RewardValue + " " + Localization.Get("gold");
						imagePanel.DefaultMaterial.Name = "LargepicGoldpackOne";
						break;
					case RewardTypes.HeroReward:
						// For hero and titan rewards, RewardValue is used as the id looked up in
						// the EquipmentManager.
						HeroData heroData = Program.RootScene.EquipmentManager.Get<HeroData>(reward.RewardValue);
						titleLabel.Text = Localization.Get(heroData.NameLocaIdentifier);
						// Wide tile art keeps the full width at half the height, so a 200x100 icon
						// becomes 200x50.
						imagePanel.Size = new Size(originalIconScale.Width, originalIconScale.Height * 0.5f);
						imagePanel.DefaultMaterial.Name = heroData.WideTileMaterialName;
						break;
					case RewardTypes.ItemReward:
						titleLabel.Text = Localization.Get("item_chest");
						imagePanel.DefaultMaterial.Name = "ProgressChestItems";
						break;
					case RewardTypes.TitanReward:
						TitanData titanData = Program.RootScene.EquipmentManager.Get<TitanData>(reward.RewardValue);
						titleLabel.Text = Localization.Get(titanData.NameLocaIdentifier);
						imagePanel.Size = new Size(originalIconScale.Width, originalIconScale.Height * 0.5f);
						imagePanel.DefaultMaterial.Name = titanData.WideTileMaterialName;
						break;
				}
			}
			else
			{
				switch (reward.RewardType)
				{
					case RewardTypes.GoldReward:
						titleLabel.Text = Localization.Get("gold_chest");
						imagePanel.DefaultMaterial.Name = "ProgressChestGold";
						break;
					case RewardTypes.HeroReward:
						titleLabel.Text = Localization.Get("hero_chest");
						imagePanel.DefaultMaterial.Name = "ProgressChestHero";
						break;
					case RewardTypes.ItemReward:
						titleLabel.Text = Localization.Get("item_chest");
						imagePanel.DefaultMaterial.Name = "ProgressChestItems";
						break;
					case RewardTypes.TitanReward:
						titleLabel.Text = Localization.Get("titan_chest");
						imagePanel.DefaultMaterial.Name = "ProgressChestTitan";
						break;
				}
			}
			// Written for every type, then blanked again below for item chests.
			levelLabel.Text = reward.RewardLevel.ToString();
			// Item chests show a fixed text and no level, replacing the unlock text set in
			// AssignReferences. Other reward types get the unlock text back.
			if (reward.RewardType == RewardTypes.ItemReward)
			{ 
				unlockLabel.Text = "5 Random Items";
				levelLabel.Text = "";
			}
			else
			{
				unlockLabel.Text = Localization.Get("unlock_at_level");
			}
		}

		/// <summary>
		/// The model advances its animation and draws with modelRenderMatrix, and the effect
		/// renders. The base panel draws only when neither preview exists.
		/// </summary>
		protected override void DrawControl()
		{
			if (previewModel != null)
			{
				previewModel.UpdateAnimation();
				previewModel.Draw(ref modelRenderMatrix);
			}

			if (previewEffect != null)
			{
				previewEffect.Effect.Render();
			}

			if (previewModel == null && previewEffect == null)
			{
				base.DrawControl();
			}
		}

		/// <summary>
		/// The effect is stepped here after the base update, and DrawControl renders the resulting
		/// state.
		/// </summary>
		protected override void UpdateControl()
		{
			base.UpdateControl();
			if (previewEffect != null)
			{
				previewEffect.Effect.Run();
			}
		}

		/// <summary>
		/// Builds a titan preview playing a MenuIdle animation, scaled by the titan's UI scale
		/// times 0.5 before modelTransform. When the titan has no UI mesh name, it returns without
		/// creating a model.
		/// </summary>
		private void UpdateTitanPreview(int titanId)
		{
			TitanData titanData = Program.RootScene.EquipmentManager.Get<TitanData>(titanId);

			if (titanData.UIMeshName.Equals(""))
			{
				Matrix scaleMatrix = UnitHelper.GetTitanUIScaleMatrix(titanData.TitanType) * Matrix.CreateScale(0.5f);
				Matrix transform = scaleMatrix * modelTransform;
				return;
			}


			previewModel = new Model(titanData.UIMeshName);
			previewModel.LoadAnimations(titanData.AnimationNames);
			previewModel.Animation.PlayAnimation(previewModel.AnimationGroups.Get("MenuIdle").GetNext());

			modelRenderMatrix = UnitHelper.GetTitanUIScaleMatrix(titanData.TitanType) * Matrix.CreateScale(0.5f) * modelTransform;
		}

		/// <summary>
		/// Same as the titan preview, but only the hero's UI scale is applied before
		/// modelTransform, with no extra 0.5 factor.
		/// </summary>
		private void UpdateHeroPreview(int heroId)
		{
			HeroData heroData = Program.RootScene.EquipmentManager.Get<HeroData>(heroId);

			previewModel = new Model(heroData.HeroMeshName);
			previewModel.LoadAnimations(heroData.HeroAnimationNames);
			previewModel.Animation.PlayAnimation(previewModel.AnimationGroups.Get("MenuIdle").GetNext());
			modelRenderMatrix = UnitHelper.GetHeroUIScaleMatrix(heroData.HeroType) * modelTransform;
		}

        private Matrix modelTransform;
        /// <summary>
        /// Set by the preview methods and passed by ref to Model.Draw.
        /// </summary>
        private Matrix modelRenderMatrix;
        private Size originalIconScale;
    }
}
