using Delta;
using Delta.Engine;
using Delta.Rendering.Basics.Fonts;
using Delta.UserInterface;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Preloading;
using Delta.Rendering.Basics;
using Delta.Rendering.Visuals;
using Delta.Rendering.Visuals.Quads;
using Delta.Scene;
using Delta.UserInterface.LayoutProperties;
using SoulcraftArena.Engine;
using SoulcraftArena.I18n;

namespace SoulcraftArena.UI.Cards
{
	[UICache]
	public class AudioSettingCard : BaseGamepadCard
	{
		/// <summary>
		/// Set when visibility changes before the layout is loaded. Draw then loads the layout and
		/// applies visibility once more.
		/// </summary>
		private bool rememberToCheckIfLoaded;
		private Slider musicSlider;
		private Slider sfxSlider;
		private float initialMusicVolume;
		private float initialSfxVolume;
		private Button languageLeftButton;
		private Button languageRightButton;
		private Label languageLabel;
		private string initialLanguage;
		private int selectedLanguageId;
		private string[] supportedLanguages;
		private bool playSliderChangedSoundEffect;

		public override bool Visible
		{
			get
			{
				return base.Visible;
			}
			set
			{
				base.Visible = value;
				if (musicSlider == null)
				{
					rememberToCheckIfLoaded = true;
				}
				
				if (musicSlider != null)
				{
					// The volumes captured on show are what ResetVolume restores, so a cancel
					// undoes every slider move made while the card was open.
					initialMusicVolume = Setup.MusicVolume;
					musicSlider.Value = Setup.MusicVolume;
				}
					
				if (sfxSlider != null)
				{
					initialSfxVolume = Setup.SoundVolume;
					sfxSlider.Value = Setup.SoundVolume;
				}

                supportedLanguages = Setup.SupportedLanguages;
                // Stays -1 when the current language is not in the supported list. LanguageChanged
                // then ignores the first press, because the index moves from -1 to 0 or to the
                // last entry only on the following press.
                selectedLanguageId = -1;
                for (int i = 0; i < supportedLanguages.Length; i++)
                {
                    if (supportedLanguages[i] == Setup.Language)
                    {
                        selectedLanguageId = i;
                        break;
                    }
                }

				if (languageLabel != null)
				{
					// The language is captured only once the label exists. Before that,
					// initialLanguage stays null, and ResetLanguage skips a null or empty value.
					initialLanguage = Setup.Language;
					languageLabel.Text = Localization.Get("settings_language_current");
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AudioSettingCard" /> class.
		/// </summary>
		public AudioSettingCard() : this(false)
		{
			// Nothing to do.
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AudioSettingCard" /> class.
		/// </summary>
		/// <param name="constructFromContent">If set to<c>true</c> [construct from content].</param>
		public AudioSettingCard(bool constructFromContent) : base(constructFromContent)
		{
			contentName = "AudioCard";
			HandleInput = true;
		}

		/// <summary>
		/// Resets the volume to the initial volume.
		/// </summary>
		public void ResetVolume()
		{
			Setup.SoundVolume = initialSfxVolume;
			Setup.MusicVolume = initialMusicVolume;
			ResetLanguage(initialLanguage);
			Music.SetVolume(Setup.MusicVolume);
			Settings.Save();
		}

		/// <summary>
		/// Sets a new default language, if it is supported and it is not the current one.
		/// </summary>
		/// <param name="language">The language to set.</param>
		private void ResetLanguage(string language)
		{
			if (!string.IsNullOrEmpty(language) && Setup.Language != language)
			{
				// Fonts are cleared before switching, presumably so glyphs are rebuilt for the new
				// language. Every element in the scene is then told to refresh its text.
				Font.Clear();
				Setup.Language = language;
				Language.SetLanguage(Setup.Language);
				Program.RootScene.ForEachElement(delegate(BaseElement child)
				{
					child.UpdateLanguage();
					return true;
				}, true, true);
			}
		}

		/// <summary>
		/// Assign the UI references.
		/// </summary>
		public override void AssignReferences()
		{
			base.AssignReferences();

			musicSlider = GetChild<Slider>("MusicSlider", true);
			if (musicSlider == null)
			{
				// Without a music slider the layout is treated as not loaded, and no other
				// reference is assigned. Draw retries later through rememberToCheckIfLoaded.
				return;
			}

			musicSlider.Changed += OnMusicSliderChanged;
			musicSlider.HandleInput = true;

			sfxSlider = GetChild<Slider>("AudioSlider", true);
			sfxSlider.Changed += OnSfxSliderChanged;
			sfxSlider.HandleInput = true;

			languageLeftButton = GetChild<Button>("LangugageLeftButton", true);
            languageLeftButton.Released += LanguageChanged;
			languageRightButton = GetChild<Button>("LangugageRightButton", true);
			languageRightButton.Released += LanguageChanged;
			languageLabel = GetChild<Label>("LanguageLabel", true);

			gamepadSwitchableControls = new BaseControl[] { languageLabel, musicSlider, sfxSlider };
			SelectFirstControl();
		}

		/// <summary>
		/// Event handling method wich is called to change the volume of the music.
		/// </summary>
		/// <param name="sender">The instance containing the event data.</param>
		/// <param name="newValue">The new value.</param>
		/// <param name="oldValue">The old value.</param>
		private void OnMusicSliderChanged(BaseControl sender, float newValue, float oldValue)
		{
			// The music volume is clamped to 0 to 1 before it is stored. The effects volume is
			// stored without a clamp.
			Setup.MusicVolume = MathHelper.Clamp(newValue, 0, 1);
			Music.SetVolume(Setup.MusicVolume);
			Settings.Save();
		}

		/// <summary>
		/// Preloads all resource which are needed by this card.
		/// </summary>
		/// <param name="data">The collected data.</param>
		public override void GetPreloadData(BasePreloadData data)
		{
			base.GetPreloadData(data);
			data.AddSound("menuselect");
		}

		/// <summary>
		/// Event handling method which is called before the sfx volume is changed.
		/// </summary>
		/// <param name="sender">The instance containing the event data.</param>
		/// <param name="newValue">The new value.</param>
		/// <param name="oldValue">The old value.</param>
		private void OnSfxSliderChanged(BaseControl sender, float newValue, float oldValue)
		{
			Setup.SoundVolume = newValue;
			// The preview sound is deferred to Tick, so several Changed events within one frame
			// play it only once, and at the volume just saved.
			playSliderChangedSoundEffect = true;
			Settings.Save();
		}

		/// <summary>
		/// Plays a sound effect after the sfx slider was changed.
		/// </summary>
		protected override void Tick()
		{
			base.Tick();

			if (playSliderChangedSoundEffect)
			{
				SoulcraftArena.Engine.Sound.Play("menuselect");
				playSliderChangedSoundEffect = false;
			}
		}

		/// <summary>
		/// Selects the next supported language.
		/// </summary>
		public void SetNextLanguage()
		{
			// The right button and the left button step the list in opposite directions: the left
			// one increments the index and the right one decrements it, each wrapping. With 3
			// languages, left from 2 goes to 0 and right from 0 goes to 2.
			LanguageChanged(languageRightButton);
		}

		/// <summary>
		/// Selects the previous supported language.
		/// </summary>
		public void SetPreviousLanguage()
		{
			LanguageChanged(languageLeftButton);
		}

		/// <summary>
		/// Event handling method wich is called after the language has changed.
		/// </summary>
		/// <param name="sender">The instance containing the event data.</param>
		private void LanguageChanged(BaseControl sender)
		{
			Button senderButton = sender as Button;
			if (senderButton != null)
			{
                var tempId = selectedLanguageId;

                if (senderButton == languageLeftButton)
                {
                    selectedLanguageId++;
                    if (selectedLanguageId > supportedLanguages.Length - 1)
                    {
                        selectedLanguageId = 0;
                    }
                }
                else if (senderButton == languageRightButton)
                {
                    selectedLanguageId--;
                    if (selectedLanguageId < 0)
                    {
                        selectedLanguageId = supportedLanguages.Length - 1;
                    }
                }

				// Check for valid language id and does not allow to press the button which is already selected:
                if (selectedLanguageId != -1 && tempId != selectedLanguageId)
                {
                    ResetLanguage(supportedLanguages[selectedLanguageId]);
					languageLabel.Text = Localization.Get("settings_language_current");
                }
			}
		}

		/// <summary>
		/// Updates the design if the music slider was set before this element was loaded on the game.
		/// </summary>
		public override void Draw()
		{
			// Did it set the music slider before the card was loaded?
			if (rememberToCheckIfLoaded)
			{
				if (musicSlider == null)
				{
					Load();
					AssignReferences();
					// Setting Visible again after loading copies the saved volumes and language
					// into the controls that now exist.
					Visible = true;
				}
				rememberToCheckIfLoaded = false;
			}
			base.Draw();
		}
	}
}
