/*
 * Shows the audio settings card on the left panel, hides the right panel, and maps gamepad input
 * onto the card. While the page is open it listens to the card's SelectionChanged event to
 * remember which control has focus, and Close removes that handler so repeated opens do not stack
 * subscriptions. The vertical stick moves focus between the card's controls. The horizontal stick
 * nudges a focused slider by 0.1 or, on a focused label, steps the language. The save button only
 * switches back to the previous page, while Back calls ResetVolume on the card.
 */
using Delta.InputSystem.Buttons;
using Delta.UserInterface.Base;
using Delta.UserInterface.Commands;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Engine;
using SoulcraftArena.UI.Cards;
using SoulcraftArena.UI.Scenes;
using SoulcraftArena.UI.Scenes.Pages;

namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
    [UICache]
    public class AudioSettingsPage : BaseMainPage, ISettingDetails
    {
        private AudioSettingCard audioCard;
        /// <summary>
        /// Last control reported by the card's SelectionChanged event. It is null until the first
        /// change, and while it is null, horizontal input does nothing.
        /// </summary>
        private BaseControl selectedGamepadControl;

        public AudioSettingsPage() : this(false) { }
        public AudioSettingsPage(bool constructFromContent) : base(constructFromContent)
        {
            MenuVisbilityFlags = TopMenuFlags.BackButton | TopMenuFlags.TopMenu | TopMenuFlags.TopMenuBackground;
            ButtonVisibilityFlags = ButtonFlags.Right;
            ShowFilterControl = false;
            PreviousPage = typeof(SettingsPage);
        }

        public override void AssignReferences()
        {
            base.AssignReferences();

            // Only the left panel is used on this page.
            RightPanel.Visible = false;
            audioCard = Program.RootScene.GetUIInstance<AudioSettingCard>();
            audioCard.Visible = true;
            LeftPanel.Visible = true;
            LeftPanel.Add(audioCard);
        }

        public override void Open()
        {
            base.Open();

            if (ParentPage != null && ParentPage.ButtonBar != null)
            {
                // The null checks let Open run without a hosting parent, in which case neither the
                // save label nor the header is set.
                SetupButton(ParentPage.ButtonBar[2], Delta.UserInterface.I18n.Localization.Get("button_save"));
                ParentPage.PageHeader = Delta.UserInterface.I18n.Localization.Get("audio_title");
            }

            audioCard.Visible = true;
            // Subscribed on every Open and removed in Close. The pair must stay balanced, or
            // OnUpdateButtonsBasedOnControl would run several times per change.
            audioCard.SelectionChanged += OnUpdateButtonsBasedOnControl;
        }

        public override void Close()
        {
            base.Close();
            audioCard.SelectionChanged -= OnUpdateButtonsBasedOnControl;

            // After leaving, the main music restarts only when the music volume is above zero and
            // no track is currently playing.
            if (Setup.MusicVolume > 0 && Music.PlayingMusic == null)
            {
                Music.Play("Soulcraft_Main");
            }
        }

        public override void OnBack()
        {
            base.OnBack();
            // Back, unlike the save button, calls ResetVolume on the card after the base handling.
            audioCard.ResetVolume();
        }


        public string BigDetailMaterialName
        {
            get { return "LargepicAudio"; }
        }

        public string DetailHeaderLocaIdentifier
        {
            get { return "audio_title"; }
        }

        public string DetailDescriptionLocaIdentifier
        {
            get { return "audio_desc"; }
        }


        public override void Button3Clicked(BaseControl sender)
        {
            base.Button3Clicked(sender);
            ParentPage.SwitchToPage(PreviousPage);
        }

        private void OnUpdateButtonsBasedOnControl(BaseControl control)
        {
            // With no parent the change is ignored; otherwise the control is only recorded for
            // OnGamepadInput.
            if (ParentPage == null) return;

            selectedGamepadControl = control;
        }

        public override void OnGamepadInput(BaseControl sender, InputCommand command)
        {
            // Vertical input beyond the 0.1 dead zone takes priority and returns early. For
            // example, Y 0.5 with X 0.9 only moves focus to the previous control and leaves any
            // slider unchanged.
            if (command.Position.Y >= 0.1f)
            {
                audioCard.SelectPreviousControl();
                return;
            }
            if (command.Position.Y <= -0.1f)
            {
                audioCard.SelectNextControl();
                return;
            }
            // Horizontal input acts on the remembered control. A slider changes by 0.1 per
            // command, a label cycles the language, and any other control type is ignored.
            Slider slider = selectedGamepadControl as Slider;
            Label label = selectedGamepadControl as Label;
            if (slider != null)
            {
                if (command.Position.X >= 0.1f)
                {
                    // Each command adds 0.1, so for example 0.5 becomes 0.6.
                    slider.Value += 0.1f;
                }
                if (command.Position.X <= -0.1f)
                {
                    slider.Value -= 0.1f;
                    return;
                }
            }
            else if (label != null)
            {
                if (command.Position.X >= 0.1f)
                {
                    audioCard.SetNextLanguage();
                }
                if (command.Position.X <= -0.1f)
                {
                    audioCard.SetPreviousLanguage();
                }
            }
        }
    }
}
