/*
 * Shows the own character's unspent skill points in a localized line. The help button calls the
 * HUD's NextInfo, and a help key hint appears only for a full gamepad.
 */
using Delta.InputSystem;
using Delta.InputSystem.Devices;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using SoulcraftArena.Multiplayer;

namespace SoulcraftArena.UI.InGame
{
  public class HeroOverviewPanel : IngamePanel
  {
    private Label infoLabel;
    private Button helpButton;
    private Panel helpControlHint;
    private Hud hud;

    public string HelpText
    {
      set
      {
        if (this.helpButton == null)
          return;
        this.helpButton.ButtonLabel.Text = value;
      }
    }

    public HeroOverviewPanel(Hud setHud)
      : this(false, setHud)
    {
    }

    /// <summary>
    /// This constructor chains to the base constructor taking constructFromContent, so that
    /// flag is passed on.
    /// </summary>
    public HeroOverviewPanel(bool constructFromContent, Hud setHud)
      : base(constructFromContent)
    {
      this.contentName = "HeroOverviewPanel";
      this.closeOnGamepadB = false;
      this.hud = setHud;
    }

    public override void AssignReferences()
    {
      base.AssignReferences();
      this.helpButton = this.GetChild<Button>("HelpButton");
      this.helpButton.RemoveAllEventHandlers();
      this.helpButton.Released += new ControlEvent(this.OnNextInfo);
      this.helpControlHint = this.GetChild<Panel>("HelpKey");
      // Hidden until the first update decides it from the active input device.
      this.helpControlHint.Visible = false;
      this.infoLabel = this.GetChild<Label>("InfoLabel1");
    }

    private void OnNextInfo(BaseControl sender)
    {
      this.hud.NextInfo();
    }

    protected override void UpdateControl()
    {
      base.UpdateControl();
      this.helpControlHint.Visible = Input.ActiveDevice == DeviceType.GamePad && !Input.GamePad.IsMicroGamePad;
      // If the label was not found, only the skill point text is skipped; the hint above still
      // updates.
      if (this.infoLabel == null)
        return;
      this.infoLabel.Text = Localization.Get("menu_ingame_skillpoints", MultiplayerSystem.Instance.OwnCharacter.SkillPoints.ToString());
    }
  }
}
