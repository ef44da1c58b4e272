/*
 * Shows a loading screen that preloads game data in two phases, one step per tick, then hands
 * control to the scene in NextScene. AssignReferences builds a high-level preloader from hero,
 * titan, skin and skill data and from reflected types, with an empty LowLevelPreloadData that both
 * phases share. Tick advances that preloader over the first quarter of the bar; when it is done,
 * the root scene loads and adds its own items to the shared data, and a low-level preloader fills
 * the remaining three quarters. After that, the last-played character is applied and Close opens
 * NextScene. PreloadAll runs both phases at once with no screen.
 */
using Delta.Engine;
using Delta.UserInterface.Base;
using Delta.UserInterface.I18n;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Preloading;
using Delta.UserInterface.Controls;
using Delta.UserInterface.Scenes;
using SoulcraftArena.Engine;
using SoulcraftArena.Entities.Units.Enemies;
using SoulcraftArena.Equipment;
using SoulcraftArena.Player;
using SoulcraftArena.UI.Controls;
using System;
using System.Collections.Generic;

namespace SoulcraftArena.UI.Scenes
{
	public class StartLoadingScene : BaseScene
	{
		        /// <summary>
		        /// Created in AssignReferences outside the editor; Tick relies on it existing
		        /// whenever the low-level phase has not started.
		        /// </summary>
		        private HighLevelPreloader highLevelPreloader;
		        /// <summary>
		        /// Stays null through the whole high-level phase; Tick uses null to tell which
		        /// phase it is in.
		        /// </summary>
		        private LowLevelPreloader lowLevelPreloader;
		        private ProgressBar loadingBar;
		        /// <summary>
		        /// Set once LoadSettings has run, so settings are applied one tick after the
		        /// low-level phase ends and the scene closes on the tick after that.
		        /// </summary>
		        private bool onAccountDataLoading;
		        /// <summary>
		        /// Must be set before the scene closes, because Close opens it and makes it the
		        /// override scene.
		        /// </summary>
		        public BaseScene NextScene { get; set; }
		        private SoulcraftLabel hintLabel;
		        public StartLoadingScene()
		            : this(false)
		        {
		        }
		        public StartLoadingScene(bool constructFromContent)
		            : base(constructFromContent)
		        {
		            // Names the content this scene is built from when constructed from content.
		            this.contentName = "LoadingScene";
		            this.Background = null;
		            this.onAccountDataLoading = false;
		        }

		        public override void AssignReferences()
		        {
		            base.AssignReferences();
		            this.loadingBar = GetChild<ProgressBar>("LoadingBar");
		            Label continueLabel = GetChild<Label>("ContinueLabel");
		            SoulcraftPanel hintPanel = GetChild<SoulcraftPanel>("HintPanel");
		            this.hintLabel = GetChild<SoulcraftLabel>("HintLabel");
		            Label goldMemberLabel = GetChild<Label>("GoldMemberLabel");
		            // Only this label is null-checked; the other children are used as if they
		            // always exist.
		            if (goldMemberLabel != null)
		            {
		                goldMemberLabel.Text = "";
		            }
		            // In the editor no preloader is built, so nothing starts loading.
		            if (!IsInEditor)
		            {
		                this.loadingBar.Progress = 0;
		                continueLabel.Visible = false;
		                this.hintLabel.Text = Localization.Get("messagetext_welcome");

		                LowLevelPreloadData lowLevelPreloadData = new LowLevelPreloadData();
		                // The low-level data object starts empty and is filled later by the root
		                // scene before the low-level preloader reads it.
		                HighLevelPreloadData highLevelPreloadData = GetPreloadData(lowLevelPreloadData);

		                this.highLevelPreloader = new HighLevelPreloader(highLevelPreloadData, lowLevelPreloadData);

		                this.onAccountDataLoading = false;
		            }
		        }

		        public override void Open()
		        {
		            base.Open();

		            // Keeps this scene in front while loading runs; Close hands the override to
		            // NextScene.
		            Program.OverrideScene = this;
		        }

		        public override void Close()
		        {
		            base.Close();

		            Program.OverrideScene = this.NextScene;
		            Music.Play("Soulcraft_Main");
		            this.NextScene.Open();
		            // Called last, after NextScene is open.
		            Application.ResetPreparingTickCount();
		        }

		        protected override void Tick()
		        {
		            base.Tick();

		            if (lowLevelPreloader != null)
		            {
		                if (!lowLevelPreloader.PreloadFinished)
		                {
		                    lowLevelPreloader.PreloadNext();
		                }
		                else if (!onAccountDataLoading)
		                {
		                    LoadSettings();
		                    onAccountDataLoading = true;
		                }
		                else
		                {
		                	ContinueToNextScene();
		                }
		                // Maps the low-level phase onto 0.25 to 1.0; for example 30 of 60 items
		                // gives 0.25 + 0.5 × 0.75 = 0.625.
		                this.loadingBar.Progress = 0.25f + ((float)lowLevelPreloader.TotalIndex / (float)lowLevelPreloader.TotalCount) * 0.75f;
		            }
		            else
		            {
		                if (!highLevelPreloader.PreloadFinished)
		                {
		                    highLevelPreloader.PreloadNext();
		                }

		                // The root scene is only loaded after every high-level item is in, and
		                // this block runs once because it creates lowLevelPreloader, which moves
		                // Tick into the other branch.
		                if (highLevelPreloader.PreloadFinished && lowLevelPreloader == null)
		                {
		                    if (Program.RootScene != null)
		                    {
		                        this.hintLabel.FontSize = 26;
		                        // The number is padded to two digits by the "00" format, so 7
		                        // becomes the key "loading_message_07".
		                        int randomSlide = RandomHelper.RandomInt(1,14);
		                        this.hintLabel.Text = Localization.Get("loading_message_" + randomSlide.ToString("00"));
		                        this.hintLabel.Visible = true;

		                        Program.RootScene.Load();
		                        Program.RootScene.InitializeCustomElements();
		                        // Adds the root scene's own items to the shared low-level data
		                        // before the low-level preloader is built from it.
		                        Program.RootScene.GetPreloadData(highLevelPreloader.LowLevelPreloadData);
		                    }

		                    lowLevelPreloader = new LowLevelPreloader(highLevelPreloader.LowLevelPreloadData);
		                }
		                
		                // Maps the high-level phase onto 0 to 0.25; for example 10 of 40 items
		                // gives 0.0625.
		                this.loadingBar.Progress = ((float)highLevelPreloader.TotalIndex / (float)highLevelPreloader.TotalCount) * 0.25f;
		            }
		        }

		        /// <summary>
		        /// Uses -1 to mean no saved value. A saved character id wins over a saved hero id;
		        /// with only a hero id a new CharacterData is built around that hero; with neither,
		        /// CharacterData is left as it was.
		        /// </summary>
		        void LoadSettings() {
		            int lastPlayedChar = SoulcraftArenaSettings.Instance.LastPlayedCharacterId;
		            if (lastPlayedChar != -1) {
		                Program.RootScene.CharacterData = Program.RootScene.UserInfo.GetCharacterData(lastPlayedChar);
		            }
		            else {
		                int lastPlayedHero =  SoulcraftArenaSettings.Instance.LastPlayedHeroId;
		                if (lastPlayedHero != -1) {
		                    Program.RootScene.CharacterData = new CharacterData() { HeroData = Program.RootScene.EquipmentManager.Get<HeroData>(lastPlayedHero) };
		                }
		            }
		        }

		        private static HighLevelPreloadData GetPreloadData(LowLevelPreloadData lowLevelPreloadData)
		        {
		            // The game's start, the level start and the game server's all preload here, so the
		            // defaults of units and skills are filled before any is made.
		            GameplayValues.Load();
		            HighLevelPreloadData preloadData = new HighLevelPreloadData();
		            Type baseEnemyType = typeof(BaseEnemy);
		            Type uiElementType = typeof(BaseElement);

		            IList<HeroData> heroes = Program.RootScene.EquipmentManager.GetAll<HeroData>();
		            IList<TitanData> titans = Program.RootScene.EquipmentManager.GetAll<TitanData>();
		            IList<SkinData> skins = Program.RootScene.EquipmentManager.GetAll<SkinData>();
		            List<string> skillTypes = Program.RootScene.SkillManager.SkillTypes;

		            foreach (HeroData heroData in heroes)
		            {
		                preloadData.AddHeroData(heroData);
		            }

		            foreach (TitanData titanData in titans)
		            {
		                // Titans in the BasePlayer category are preloaded as full data, while
		                // every other titan only registers its TitanType as a skill name.
		                if (titanData.Category == "BasePlayer")
		                {
		                    preloadData.AddTitanData(titanData);
		                }
		                else
		                {
		                    preloadData.AddTitanSkillName(titanData.TitanType);
		                }
		            }

		            foreach (SkinData skinData in skins)
		            {
		                preloadData.AddSkinData(skinData);
		            }

		            foreach (string skill in skillTypes)
		            {
		                preloadData.AddHeroSkillName(skill);
		            }

		            try
		            {
		                // Scans the types in this class's own assembly for enemy units and cached
		                // UI elements to preload.
		                Type[] types = typeof(StartLoadingScene).Assembly.GetTypes();
		                foreach (var type in types)
		                {
		                    if (type.IsAbstract)
		                    {
		                        continue;
		                    }

		                    // The base enemy type itself is left out; only its concrete subclasses
		                    // are added.
		                    if (baseEnemyType.IsAssignableFrom(type) && baseEnemyType != type)
		                    {
		                        preloadData.AddUnit(type);
		                    }

		                    // A UI element is only preloaded when UICacheAttribute marks its type
		                    // as cached.
		                    if (uiElementType.IsAssignableFrom(type) && UICacheAttribute.IsUICacheType(type))
		                    {
		                        preloadData.AddScene(type);
		                    }
		                }
		            }
		            catch (Exception ex)
		            {
		                Log.Info("Unable to load " + ex.Message);
		            }

		            return preloadData;
		        }

		        /// <summary>
		        /// Runs the same steps as Tick in one call with no progress display, and does
		        /// nothing when there is no root scene.
		        /// </summary>
		        public static void PreloadAll()
		        {
		            HighLevelPreloader heavyPreloader = null;
		            if (Program.RootScene != null)
		            {
		                LowLevelPreloadData lowLevelPreloadData = new LowLevelPreloadData();
		                heavyPreloader = new HighLevelPreloader(GetPreloadData(lowLevelPreloadData), lowLevelPreloadData);
		                heavyPreloader.PreloadAll();
		                Program.RootScene.Load();
		                Program.RootScene.InitializeCustomElements();
		                Program.RootScene.GetPreloadData(heavyPreloader.LowLevelPreloadData);

		                LowLevelPreloader lightPreloader = new LowLevelPreloader(heavyPreloader.LowLevelPreloadData);
		                lightPreloader.PreloadAll();
		            }
		        }

		        /// <summary>
		        /// Closing this scene is what opens NextScene.
		        /// </summary>
		        private void ContinueToNextScene()
		        {
		        	Close();
		        }
	}
}
