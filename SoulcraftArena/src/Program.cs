/*
 * Starts either a headless game server or the Android game client, then hands Application.Start a
 * per-frame update delegate and, for the client, a draw delegate. Both paths share the static
 * OverrideScene and RootScene. Each frame updates OverrideScene if it is set, and RootScene
 * otherwise; the server instead ticks the multiplayer system when neither scene exists. Settings
 * are applied before Application.Start, while scenes and the server session are only created on
 * the first frame inside the loop. Assigning OverrideScene also switches cursor visibility.
 */
using System;
using System.Diagnostics;
using System.IO;
using Delta.Engine;
using Delta.Engine.Dynamic;
using Delta.InputSystem;
using Delta.Platforms.MonoDroid;
using Delta.Rendering;
using Delta.Rendering.Basics.Fonts;
using Delta.Rendering.Basics.Materials;
using Delta.Rendering.Cameras;
using Delta.Rendering.Effects;
using Delta.Rendering.Enums;
using Delta.UserInterface.Commands;
using Delta.Utilities;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using Delta.Utilities.Tracker;
using Delta.Utilities.Xml;
using SoulcraftArena.Engine;
using SoulcraftArena.Engine.Achievements;
using SoulcraftArena.Helpers;
using SoulcraftArena.I18n;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.UI;
using SoulcraftArena.UI.Scenes;
using SoulcraftArenaServerDatatypes;
using SoulcraftVersionInfo;
using Soulcraft.PushNotifications.Android;
using Android;
using Android.Content;
using Delta.UserInterface.Base;
using Delta.UserInterface.Scenes;
using System.Linq;

namespace SoulcraftArena
{
	public static class Program
	{
		#region Fields (2) 

		/// <summary>
		/// Backing field for OverrideScene; write it through the property so the cursor handling
		/// runs.
		/// </summary>
		private static BaseScene overrideScene;
		/// <summary>
		/// Assigned by StartSoulcraft and updated or drawn on frames where OverrideScene is null.
		/// </summary>
		public static RootScene RootScene;
		#endregion Fields 

		#region Properties (2) 

		public static BaseScene OverrideScene
		{
			get { return overrideScene; }
			set
			{
				overrideScene = value;
				// The type test is an exact GetType() match, so a subclass of GameScene takes the
				// ShowCursor branch.
				if( overrideScene == null || (overrideScene != null && overrideScene.GetType() == typeof( GameScene )) )
				{
					// Between matches the cursor should always be shown.
					// Hiding the cursor would be annoying as in some modes like elimination you get instantly killed if the cursor leaves your window
					if( Application.Window != null )
						Application.Window.HideCursor();
				}
				else
				{
					if( Application.Window != null )
						Application.Window.ShowCursor();
				}

				// For every non-game scene IsAdFree is read and the result discarded, so only the
				// work done by its getter has any effect here.
				if( overrideScene != null && overrideScene.GetType() != typeof( GameScene ) )
				{
					_ = SoulcraftVersion.IsAdFree;
				}
			}
		}

		/// <summary>
		/// Uses an `as` cast, so this is null whenever the override is not a GameScene, including
		/// when it is null. Unlike the cursor check above, it also accepts subclasses.
		/// </summary>
		public static GameScene GameScene { get { return overrideScene as GameScene; } }


		#endregion Properties 

		#region Methods (5) 

		// Public Methods (4) 


		private static void SetupServerSettings()
		{

			// Headless configuration: window, graphics, audio and video modules are set to
			// "Empty", sound and touch are off, and both minimum tick and render times are 0.
			Settings.PlayerName = "Server";
			Settings.Language = "English";
			Settings.Resolution = new Size( 1024, 768 );
			Settings.IsFullscreen = false;
			Settings.DepthBuffer = PlatformDepthBuffer.Off;
			Settings.AntiAliasing = PlatformAntiAliasing.Off;
			Settings.ReduceInputLag = false;
			Settings.UseAdvancedShaderFeatures = false;
			Settings.Debug.IsSoundEnabled = false;
			Settings.Debug.IsMusicEnabled = false;
			Settings.Debug.IsVideoEnabled = false;
			Settings.Debug.IsTouchEnabled = false;
			Settings.Debug.GraphicModule = "Empty";
			Settings.Debug.InputModule = "Windows";
			Settings.Debug.AudioModule = "Empty";
			Settings.Debug.VideoModule = "Empty";
			Settings.Debug.WindowModule = "Empty";
			Settings.Debug.MinimumTickMillisecondsNumber = 0;
			Settings.Debug.MinimumRenderMillisecondsNumber = 0;
		}

		/// <summary>
		/// Any argument count other than four, or a first argument other than "Server", starts the
		/// client. With four arguments, a bad port, id or mode makes int.Parse or Enum.Parse throw
		/// before anything starts.
		/// </summary>
		public static void Main( string[] args )
		{
			// Server <port> <instanceId> <gameMode>: the headless game server; gameMode is a MatchmakingGameMode name or number.
			if( args.Length == 4 && args[0] == "Server" )
				StartSoulcraftServer( int.Parse( args[1] ), int.Parse( args[2] ), (MatchmakingGameMode)Enum.Parse( typeof( MatchmakingGameMode ), args[3] ) );
			else
				StartSoulcraft( args );
		}



		/// <summary>
		/// On Android TV only URLs starting with the Play Store or YouTube prefixes get through.
		/// Everywhere else the URL opens only if web views are supported.
		/// </summary>
		public static void OpenWebsite( string url )
		{
			if( MonoDroidActivity.isAndroidTV && !url.StartsWith( "https://play.google.com" ) && !url.StartsWith( "https://www.youtube" ) )
			{
				return;
			}
			if( Settings.SupportsWebView )
			{
				// Cleared before the site opens; StartSoulcraft sets this flag to true at launch.
				MonoDroidActivity.KillOnHomePress = false;
				Delta.Engine.Application.Window.OpenWebsite( url );
			}
		}

		/// <summary>
		/// IgnoreSettingsFile is set before SetupServerSettings so the server uses only the fixed
		/// values. The Tracker gets UserId 1, whereas the client uses -1.
		/// </summary>
		public static void StartSoulcraftServer( int listenPort, int instanceId, MatchmakingGameMode gameMode )
		{
			string programName = "GameServer " + instanceId;
			Log.ProgramName = programName;
			Log.Info( "SoulcraftArena Server startup any:" + listenPort );
			Delta.Engine.Settings.IgnoreSettingsFile = true;
			SetupServerSettings();

			// Some other things that would be nice to have but are not necessary to exist
			Tracker.Create(new Config{ Platform = (int)PlatformHelper.GetPlatform().Platform, UserId = 1, Version = VersionHelper.ToShortInt( SoulcraftVersion.CurrentVersion ) } );
			// The first update call disables the material, camera, effect and command managers and
			// starts the server session. No draw delegate is passed.
			bool firstFrame = true;
			Application.Start( () =>
			{
				if (firstFrame)
				{
					firstFrame = false;
					Log.ProgramName = programName;
					Log.ShowLogOnExit = false;
					MaterialManager.Instance.IsEnabled = false;
					CameraManager.Instance.IsEnabled = false;
					EffectManager.Instance.IsEnabled = false;
					CommandManager.Instance.IsEnabled = false;

					string hostName = NetworkHelper.GetOwnHostName();
					MultiplayerSystem.StartMultiplayerSession( MultiplayerMode.Server, new GameData( SoulcraftVersion.ProtocolVersion, hostName, listenPort, 0 ), gameMode, instanceId );
				}

				// Once a scene exists it takes over the per-frame work, and MultiplayerSystem.Tick
				// is no longer called from here.
				if( OverrideScene != null )
					OverrideScene.Update();
				else if( RootScene != null )
					RootScene.Update();
				else
				{
					if( MultiplayerSystem.Instance != null )
						MultiplayerSystem.Instance.Tick();
				}
			}, null );
		}

		public static void StartSoulcraft( string[] args )
		{
			Settings.IgnoreSettingsFile = false;
			AchievementManager.AddAPI( AchievementAPIType.Google );
			AchievementManager.SetActiveAPI( AchievementAPIType.Google );

			SoulcraftVersion.AdFreeCheckerInstance = new AdFreeChecker();
			Tracker.Create( new Config { Platform = (int)PlatformHelper.GetPlatform().Platform, UserId = -1, Version = VersionHelper.ToShortInt( SoulcraftVersion.CurrentVersion ) } );
			Screen.BackgroundColor = Color.Black;
			bool firstFrame = true;
			Language.LoadFallbackLanguage();
			// A fresh settings file, or a saved language outside SupportedLanguages, falls back to
			// the device language mapped to a supported one.
			if( Settings.IsUncreated || !Setup.SupportedLanguages.Contains( Settings.Language ) ) // Use default language of current device
			{
				Setup.Language = Setup.GetSupportedLanguageFromCode( SystemInformation.GetDeviceLanguage() );
			}

			Settings.EnableAdvancedShaderFeatures = true;
			SystemInformation.SetKeepScreenOn(true);
			Input.CreateGamepads();
			MonoDroidActivity.KillOnHomePress = true;

			// If the .nomedia marker is missing, the data folder is created at the unchecked SD
			// card path and announced to the media scanner, then an empty .nomedia file is written
			// there and foundSdCard is set.
			if(!FileHelper.Exists( SoulcraftSettings.DataDirectory + "/.nomedia" ))
			{
				Java.IO.File nomediaFile = new Java.IO.File( FileHelper.GetUncheckedSdCardDataPath() );
				if(!nomediaFile.Exists())
				{
					Android.Util.Log.Info( "SC", "No data direction found, creating folder : " + nomediaFile.AbsolutePath);
					nomediaFile.Mkdirs();
					Intent mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
					var contentUri = Android.Net.Uri.FromFile( nomediaFile );
					mediaScanIntent.SetData(contentUri);
					MonoDroidActivity.Current.SendBroadcast(mediaScanIntent);
				}

				FileHelper.foundSdCard = true;
				System.IO.File.WriteAllText( System.IO.Path.Combine( nomediaFile.AbsolutePath, ".nomedia" ), "" );
			}

			var notificationSenter = new Intent(MonoDroidActivity.Current.ApplicationContext, typeof(NotificationServiceAndroid));
			MonoDroidActivity.Current.StartService(notificationSenter);
			Language.SetLanguage( Setup.Language );
			Setup.RenderDebug = false;
			Setup.EditPathNodes = false;
			if( Setup.HdPhysics ) // In case this is enabled from our ini
				Effect.DisablePhysics = false;

			// "Scene" and "Level" both read args[1], so either one without a second argument
			// throws.
			string launchType = "";
			if( args.Length > 0 )
				launchType = args[0];

			if( launchType.Equals( "Scene" ) ) // Open scene in editor
			{
				// The camera is created before the loop starts; the scene itself is built on the
				// first update.
				new LookAtCamera( new Vector( 1, -6.5f, 0.35f ) );
				bool firstStart = true;
				BaseElement.IsInEditor = false;
				RootScene = null;
				Application.Start( () =>
					{
						if( firstStart )
						{
							firstStart = false;

							// Due to Theme being a private ResourceSet inside RootScene, load the RootScene first
							RootScene = new RootScene();
							RootScene.Open();
							StartLoadingScene.PreloadAll();

							// The XML's "Element" child is deserialized as a BaseElement, and its
							// references are assigned. It is opened only if it is a BaseScene, but
							// it is added to RootScene either way.
							XmlNode xmlScene = XmlNode.LoadFile( args[1] );
							XmlInfo xmlInfo = new XmlInfo( xmlScene );
							XmlNode elementNode = xmlScene.GetChild( "Element" );
							BaseElement openingElement = xmlInfo.LoadFromXml<BaseElement>( elementNode );
							openingElement.AssignReferences();
							BaseScene editorScene = openingElement as BaseScene;
							if( editorScene != null )
								editorScene.Open();
							RootScene.Add( openingElement );
						}
						RootScene.Update();
					},
					() =>
					{
						if( RootScene != null )
							RootScene.Draw();
					} );
			}
			else
			{
				Font noticeFont = null;
				Rectangle betaDrawArea = Rectangle.Zero;

				// The update delegate draws the splash itself for the first two calls and returns
				// early, so game setup runs on the third call.
				int splashScreenRemainingTime = 2; // Tick() calls, used for Loading splash screen
				Material2DColored splashMaterial = new Material2DColored( "LoadingSoulcraft" );
				float w = Delta.Engine.Application.Window.ViewportPixelWidth;
				// Both sizes are divided by viewport width, which keeps the 818:149 ratio. With w
				// = 1280 the splash is about 0.639 by 0.116, placed at about (0.18, 0.44) so that
				// it is centered on 0.5.
				Size splashMaterialScreenSize = new Size( 818 / w, 149 / w );
				Rectangle splashMaterialDrawArea = new Rectangle( 0.5f - splashMaterialScreenSize.WidthHalf, 0.5f - splashMaterialScreenSize.HeightHalf, splashMaterialScreenSize.Width, splashMaterialScreenSize.Height );

				System.DateTime lastFrameUpdateTime = System.DateTime.UtcNow;
				bool gamestartAlreadyTracked = false;
				Application.Start( () =>
				{
					if( splashScreenRemainingTime > 0 )
					{
						splashMaterial.Draw( splashMaterialDrawArea, 0 );
						--splashScreenRemainingTime;
						return;
					}

					if( firstFrame )
					{
						firstFrame = false;
						Engine.InputHelper.SetupGameButtons();
						noticeFont = Font.GetDefaultFont( RenderLayer.NoticeMessageLayer );
						// A full-width strip one font line high along the bottom edge of the
						// screen.
						betaDrawArea = new Rectangle( 0, Screen.Area.Bottom - noticeFont.LineHeight, 1, noticeFont.LineHeight );
						if( launchType.Equals( "Level" ) ) // Open level in editor
						{
							// IsInEditor is true only while Load runs and is reset before
							// references are assigned and the editor opens.
							RootScene = new RootScene( true );
							RootScene.Open();
							LevelEditorScene levelEditorScene = new LevelEditorScene { LevelName = args[1] };
							BaseElement.IsInEditor = true;
							levelEditorScene.Load();
							BaseElement.IsInEditor = false;
							levelEditorScene.AssignReferences();
							levelEditorScene.Open();
						}
						else
						{
							RootScene = new RootScene( true );
							RootScene.Open();
							// Open up the start loading scene. It will show the logos and set up all the content.
							StartLoadingScene startLoadingScene = new StartLoadingScene( true ) { NextScene = RootScene };
							startLoadingScene.Load();
							startLoadingScene.AssignReferences();
							startLoadingScene.Open();
						}
					}


					if( OverrideScene == null )
						RootScene.Update();
					else
						OverrideScene.Update();

					// Sound and page history tick after the scene update, even while an override
					// scene is active.
					Sound.Tick();
					PageHistory.Update();

					System.DateTime now = System.DateTime.UtcNow;
					System.TimeSpan diff = now - lastFrameUpdateTime;
					// The start event is re-armed when two consecutive update calls are more than
					// 30 minutes apart. For example, a 45-minute gap while suspended tracks a new
					// StartGame.
					if(diff.TotalMinutes > 30)
					{
						gamestartAlreadyTracked = false;
					}
					// While the tracker's user id is invalid, nothing is sent and the check
					// repeats every frame. The fourth argument records whether advanced shader
					// features are on (1) or off (0).
					if(!gamestartAlreadyTracked && Tracker.Instance.Config.IsValidUserId )
					{
						gamestartAlreadyTracked = true;
						Tracker.Instance.TrackEvent(TrackerEvents.StartGame,0,0,Settings.UseAdvancedShaderFeatures ? 1 : 0, 0);
					}
					lastFrameUpdateTime = now;
				}, () =>
				{
					// Mirrors the update delegate: the override scene is drawn when set, otherwise
					// RootScene if it exists. Nothing is drawn during the splash ticks before
					// RootScene is built.
					if( OverrideScene == null )
					{
						if( RootScene != null )
							RootScene.Draw();
					}
					else if( OverrideScene != null )
					{
						OverrideScene.Draw();
					}
				} );
			}
		}
		#endregion Methods 
	
	}
}
