/*
 * Shows the own character's combat stats as numbers, refreshed on every update while the panel is
 * visible. The character is captured once in AssignReferences, and most labels print the
 * unformatted stat value straight through with a unit suffix. Health, damage, movement speed and
 * titan cooldown are adjusted by the character data's upgrade levels before display. Armor also
 * shows a percentage derived from a diminishing-returns curve. The help button calls the HUD's
 * NextInfo.
 */
using Delta.InputSystem;
using Delta.InputSystem.Devices;
using Delta.UserInterface.Controls;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Helpers;
using SoulcraftArena.Multiplayer;

namespace SoulcraftArena.UI.InGame
{
  public class HeroInfoPanel : IngamePanel
  {
    private BasePlayer player;
    private Label healthLabel;
    private Label armorLabel;
    private Label blockLabel;
    private Label damageLabel;
    private Label flatPenLabel;
    private Label percentualPenLabel;
    private Label lifestealLabel;
    private Label healthRegenLabel;
    private Label movementSpeedLabel;
    private Label projectileSpeedLabel;
    private Label viewRadiusLabel;
    private Label cooldownLabel;
    private Label titanCooldownLabel;
    private Label activeItemCooldownLabel;
    private Label tenacityLabel;
    private Label intimidationLabel;
    private Button helpButton;
    private Panel helpControlHint;
    private Hud hud;

    /// <summary>
    /// Setting this before AssignReferences has found the help button does nothing.
    /// </summary>
    public string HelpText
    {
      set
      {
        if (this.helpButton == null)
          return;
        this.helpButton.ButtonLabel.Text = value;
      }
    }

    public HeroInfoPanel(Hud setHud)
      : this(false, setHud)
    {
      this.closeOnGamepadB = false;
    }

    public HeroInfoPanel(bool constructFromContent, Hud setHud)
      : base(constructFromContent)
    {
      this.contentName = "HeroInfo";
      this.closeOnGamepadB = false;
      this.hud = setHud;
    }

    public override void AssignReferences()
    {
      base.AssignReferences();
      // Stored once, so the panel keeps showing whichever character was the own character when
      // references were assigned.
      this.player = MultiplayerSystem.Instance.OwnCharacter;
      this.healthLabel = this.GetChild<Label>("HealthNumber");
      this.armorLabel = this.GetChild<Label>("ArmorNumber");
      this.blockLabel = this.GetChild<Label>("BlockNumber");
      this.damageLabel = this.GetChild<Label>("DamageNumber");
      this.flatPenLabel = this.GetChild<Label>("FlatPenNumber");
      this.percentualPenLabel = this.GetChild<Label>("PercentPenNumber");
      this.lifestealLabel = this.GetChild<Label>("LifestealNumber");
      this.healthRegenLabel = this.GetChild<Label>("HealthregenNumber");
      this.movementSpeedLabel = this.GetChild<Label>("SpeedNumber");
      this.projectileSpeedLabel = this.GetChild<Label>("ProjectileSpeedNumber");
      this.viewRadiusLabel = this.GetChild<Label>("ViewRadiusNumber");
      this.cooldownLabel = this.GetChild<Label>("CDRNumber");
      this.titanCooldownLabel = this.GetChild<Label>("TitanCDRNumber");
      this.activeItemCooldownLabel = this.GetChild<Label>("ActiveCDRNumber");
      this.tenacityLabel = this.GetChild<Label>("TenacityNumber");
      this.intimidationLabel = this.GetChild<Label>("IntimidationNumber");
      this.helpButton = this.GetChild<Button>("HelpButton");
      this.helpButton.RemoveAllEventHandlers();
      // Dropping existing handlers first keeps a single Released handler if references are
      // assigned again.
      this.helpButton.Released += new ControlEvent(this.OnNextInfo);
      this.helpControlHint = this.GetChild<Panel>("HelpKey");
      // Hidden until the first visible update decides it from the active input device.
      this.helpControlHint.Visible = false;
    }

    private void OnNextInfo(BaseControl sender)
    {
      this.hud.NextInfo();
    }

    protected override void UpdateControl()
    {
      base.UpdateControl();
      // The base update still runs while the panel is hidden; only the label refresh is skipped.
      if (!this.Visible)
        return;
      float health = this.player.StatProperties.GetStatUnformatted(StatType.Health);
      // Each health upgrade level adds 1 %, so 10 levels multiply health by 1.1.
      if (this.player.CharacterData != null && this.player.CharacterData.HealthUpgraded > 0)
        health *= 1f + this.player.CharacterData.HealthUpgraded * 0.01f;
      this.healthLabel.Text = health.ToString();
      // Armor shows the raw resistance plus, in brackets, one minus the diminishing-returns factor
      // as a whole percentage, truncated by the int cast; a factor of 0.75 shows 25 %.
      this.armorLabel.Text = this.player.StatProperties.GetStatUnformatted(StatType.DamageResistance).ToString() + " (" + ((int) ((1f - ValueClassHelper.DiminishingReturns(this.player.StatProperties.GetStatUnformatted(StatType.DamageResistance), 100f)) * 100f)).ToString() + " %)";
      this.blockLabel.Text = this.player.StatProperties.GetStatUnformatted(StatType.DamageBlock).ToString();
      float damage = this.player.StatProperties.GetStatUnformatted(StatType.Damage);
      // Each damage upgrade level adds 0.5 %, so 10 levels multiply damage by 1.05.
      if (this.player.CharacterData != null && this.player.CharacterData.DamageUpgraded > 0)
        damage *= 1f + this.player.CharacterData.DamageUpgraded * 0.005f;
      this.damageLabel.Text = damage.ToString();
      this.flatPenLabel.Text = this.player.StatProperties.GetStatUnformatted(StatType.DamagePenetration).ToString();
      this.percentualPenLabel.Text = this.player.StatProperties.GetStatUnformatted(StatType.DamagePenetrationPercentual).ToString() + " %";
      this.lifestealLabel.Text = this.player.StatProperties.GetStatUnformatted(StatType.DamageLifeSteal).ToString() + " %";
      this.healthRegenLabel.Text = this.player.StatProperties.GetStatUnformatted(StatType.HealthRegen).ToString() + " / s";
      float movementSpeed = this.player.StatProperties.GetStatUnformatted(StatType.MovementSpeed);
      if (this.player.CharacterData != null && this.player.CharacterData.SpeedUpgraded > 0)
        movementSpeed *= 1f + this.player.CharacterData.SpeedUpgraded * 0.01f;
      this.movementSpeedLabel.Text = movementSpeed.ToString();
      // Shown relative to a base of 100, so an increase of 20 reads as 120 %.
      this.projectileSpeedLabel.Text = (100f + this.player.StatProperties.GetStatUnformatted(StatType.ProjectileSpeedIncrease)).ToString() + " %";
      this.viewRadiusLabel.Text = this.player.StatProperties.GetStatUnformatted(StatType.ViewRadius).ToString();
      this.cooldownLabel.Text = this.player.StatProperties.GetStatUnformatted(StatType.CooldownReduction).ToString() + " %";
      float titanCooldownReduction = this.player.StatProperties.GetStatUnformatted(StatType.TitanCooldownReduction);
      if (this.player.CharacterData != null && this.player.CharacterData.TitanCooldownUpgraded > 0)
        titanCooldownReduction += this.player.CharacterData.TitanCooldownUpgraded * 0.0125f;
      this.titanCooldownLabel.Text = titanCooldownReduction.ToString() + " %";
      this.activeItemCooldownLabel.Text = this.player.StatProperties.GetStatUnformatted(StatType.ActiveItemCooldownReduction).ToString() + " %";
      this.tenacityLabel.Text = this.player.StatProperties.GetStatUnformatted(StatType.Tenacity).ToString() + " %";
      this.intimidationLabel.Text = this.player.StatProperties.GetStatUnformatted(StatType.Intimidation).ToString() + " %";
      // The help key hint shows only for a full gamepad, not a micro gamepad.
      this.helpControlHint.Visible = Input.ActiveDevice == DeviceType.GamePad && !Input.GamePad.IsMicroGamePad;
    }
  }
}
