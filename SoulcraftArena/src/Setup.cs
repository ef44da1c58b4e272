/*
 * Keeps per-user game options as static, lazily loaded properties backed by the engine's optional
 * settings store. Most getters read their key from EngineSettings.Optional on first access, parse
 * it against a built-in default, cache it in a static field and raise a paired Loaded flag.
 * Setters update the field and write the text back. Floats are formatted and parsed with the
 * invariant culture, so the stored text does not depend on the device locale. SmallDevice,
 * PreloadAllAtStart and HdPhysics live only in memory, and the defaults of TabletControls,
 * UiScaler and PadScaler depend on SmallDevice. Language changes pass through SupportedLanguages,
 * and locale codes are turned into those names by GetSupportedLanguageFromCode.
 */
using System;
using System.Globalization;
using Delta.Engine;
using Delta.Platforms.MonoDroid;
using Delta.Utilities.Helpers;
using EngineSettings = Delta.Engine.Settings;

namespace SoulcraftArena
{
    /// <summary>
    /// Static, so every caller shares one cache; no code here resets a Loaded flag to false, so
    /// once a value is loaded it changes only through its setter.
    /// </summary>
    public static class Setup
    {
        /// <summary>
        /// Cached small-device flag; its value also picks the defaults of TabletControls, UiScaler
        /// and PadScaler when those are first read.
        /// </summary>
        static bool smallDevice;
        static bool smallDeviceLoaded;

        static bool preloadAllAtStart;
        static bool preloadAllAtStartLoaded;

        static bool renderDebug;
        static bool renderDebugLoaded;

        /// <summary>
        /// The getter accepts stored values from 0 up to but not including 1 and replaces anything
        /// else with 0.1.
        /// </summary>
        static float controllerMoveThreshold;
        static bool moveThresholdLoaded;

        static float mouseControlSensitivity;
        static bool mouseControlSensitivityLoaded;

        static bool useMovementToggle;
        static bool useMovementToggleLoaded;

        static bool editPathNodes;
        static bool editPathNodesLoaded;

        static bool renderUI;
        static bool renderUILoaded;

        static bool screenshotMode;
        static bool screenshotModeLoaded;

        static bool usePathCaching;
        static bool usePathCachingLoaded;

        static float soundVolume;
        static bool soundVolumeLoaded;

        static float musicVolume;
        static bool musicVolumeLoaded;

        /// <summary>
        /// Null until SupportedLanguages is first read; there is no separate Loaded flag, so null
        /// itself means the list has not been loaded yet.
        /// </summary>
        static string[] supportedLanguages;

        static bool hdPhysics;
        static bool hdPhysicsLoaded;

        static bool dynamicController;
        static bool dynamicControllerLoaded;

        static bool tabletControlsController;
        static bool tabletControlsLoaded;

        static bool allowPushNotifications;
        static bool pushNotificationLoaded;

        static float controllerVisibility;
        static bool controllerVisibilityLoaded;

        static float uiScaler;
        static bool uiScalerLoaded;

        static float padScaler;
        static bool padScalerLoaded;

        static bool autoUpgradeSkills;
        static bool autoUpgradeSkillsLoaded;

        static bool autoUpgradeItems;
        static bool autoUpgradeItemsLoaded;

        /// <summary>
        /// These three pairs store the TryParse result as their Loaded flag, so a flag stays false
        /// for as long as the stored text fails to parse.
        /// </summary>
        static bool disableTutorialNotificationLoaded;
        static bool disableTutorialNotification;
        static bool disableAdvancedTutorialNotificationLoaded;
        static bool disableAdvancedTutorialNotification;
        static bool disablePcVersionNotificationLoaded;
        static bool disablePcVersionNotification;

        /// <summary>
        /// Member order fixes the order of the default SupportedLanguages list, and member names
        /// are the exact strings compared against Language.
        /// </summary>
        public enum DefaultLanguages
        {
            English,
            German,
            Portuguese,
            Spanish,
            Russian,
            French,
            Korean,
            Chinese,
            Dutch
        }

        /// <summary>
        /// Compares against the enum name, so it is true only when Language holds exactly "Korean"
        /// with that casing.
        /// </summary>
        public static bool IsKorean
        {
            get { return Language == DefaultLanguages.Korean.ToString(); }
        }

        public static bool IsChinese
        {
            get { return Language == DefaultLanguages.Chinese.ToString(); }
        }

        public static bool SmallDevice
        {
            get
            {
                // The platform value is read only on first access; a value assigned through the
                // setter before that wins and is never replaced, and neither value is written to
                // the settings store.
                if (!smallDeviceLoaded)
                {
                    smallDeviceLoaded = true;
                    smallDevice = SystemInformation.IsSmallDevice;
                }

                return smallDevice;
            }
            set
            {
                smallDevice = value;
                smallDeviceLoaded = true;
            }
        }

        /// <summary>
        /// Defaults to true in memory only; nothing is read from or written to the settings store.
        /// </summary>
        public static bool PreloadAllAtStart
        {
            get
            {
                if (!preloadAllAtStartLoaded)
                {
                    preloadAllAtStartLoaded = true;
                    preloadAllAtStart = true;
                }

                return preloadAllAtStart;
            }
            set
            {
                preloadAllAtStart = value;
                preloadAllAtStartLoaded = true;
            }
        }

        public static bool RenderDebug
        {
            get
            {
                if(!renderDebugLoaded)
                {
                    renderDebugLoaded = true;
                    // bool.TryParse accepts "True" or "False" in any casing; on any other text it
                    // sets renderDebug to false, which is also the default.
                    bool.TryParse(EngineSettings.Optional.Get("RenderDebug", false.ToString()), out renderDebug);
                }

                return renderDebug;
            }
            // Writes "True" or "False", which the getter parses back; the Loaded flag is not
            // touched here, so a first read after this set parses the text just written.
            set
            {
                renderDebug = value;
                EngineSettings.Optional.Set("RenderDebug", value.ToString());
            }
        }

        public static float ControllerMoveThreshold
        {
            get
            {
                if (!moveThresholdLoaded)
                {
                    // float.Parse throws on text that is not a number, so a corrupted entry
                    // surfaces as an exception instead of falling back to 0.6.
                    controllerMoveThreshold = float.Parse(EngineSettings.Optional.Get("MovementThreshold", "0.6"),
                                                          CultureInfo.InvariantCulture.NumberFormat);

                    // Values outside [0, 1) become 0.1, not the 0.6 default: a stored 1.5 or -0.2
                    // both yield 0.1, while 0.99 is kept.
                    if (controllerMoveThreshold >= 1 || controllerMoveThreshold < 0)
                    {
                        controllerMoveThreshold = 0.1f;
                    }

                    moveThresholdLoaded = true;
                }
                return controllerMoveThreshold;
            }
            // No range check here; the 0.1 rule applies only when the getter parses stored text,
            // for example on a first read that comes after this set.
            set
            {
                controllerMoveThreshold = value;
                EngineSettings.Optional.Set("MovementThreshold", controllerMoveThreshold.ToString(CultureInfo.InvariantCulture.NumberFormat));
            }
        }

        public static float MouseControlSensitivity
        {
            get
            {
                if (!mouseControlSensitivityLoaded)
                {
                    // Defaults to 1.0; as with the threshold, unparsable stored text makes
                    // float.Parse throw.
                    mouseControlSensitivity = float.Parse(EngineSettings.Optional.Get("MouseControlSensitivity", "1.0"),
                        CultureInfo.InvariantCulture.NumberFormat);
                    mouseControlSensitivityLoaded = true;
                }

                return mouseControlSensitivity;
            }
            set
            {
                mouseControlSensitivity = value;
                EngineSettings.Optional.Set("MouseControlSensitivity",
                    mouseControlSensitivity.ToString(CultureInfo.InvariantCulture.NumberFormat));
            }
        }

        public static bool UseMovementToggle
        {
            get
            {
                if (!useMovementToggleLoaded)
                {
                    // bool.Parse throws on anything but "True" or "False" in any casing, unlike
                    // the TryParse-based options, which fall back to false.
                    useMovementToggle = bool.Parse(EngineSettings.Optional.Get("UseMovementToggle", "False"));
                    useMovementToggleLoaded = true;
                }

                return useMovementToggle;
            }
            set
            {
                useMovementToggle = value;
                // The culture argument does not change the output, which is still "True" or
                // "False", the form bool.Parse above accepts.
                EngineSettings.Optional.Set("UseMovementToggle", useMovementToggle.ToString(CultureInfo.InvariantCulture));
            }
        }

        public static bool EditPathNodes
        {
            get
            {
                if (!editPathNodesLoaded)
                {
                    editPathNodesLoaded = true;
                    // Unparsable text leaves editPathNodes false, the same as the default.
                    bool.TryParse(EngineSettings.Optional.Get("EditPathNodes", false.ToString()), out editPathNodes);
                }

                return editPathNodes;
            }
            set
            {
                editPathNodes = value;
                EngineSettings.Optional.Set("EditPathNodes", value.ToString());
            }
        }

        public static bool RenderUI
        {
            get
            {
                if (!renderUILoaded)
                {
                    renderUILoaded = true;
                    // Defaults to true, but stored text that fails to parse makes TryParse set the
                    // value to false rather than to the default.
                    bool.TryParse(EngineSettings.Optional.Get("RenderUI", true.ToString()), out renderUI);
                }

                return renderUI;
            }
            set
            {
                renderUI = value;
                EngineSettings.Optional.Set("RenderUI", value.ToString());
            }
        }

        public static bool ScreenshotMode
        {
            get
            {
                if (!screenshotModeLoaded)
                {
                    screenshotModeLoaded = true;
                    // Defaults to false; a failed parse also gives false, so only a stored "True"
                    // turns this on.
                    bool.TryParse(EngineSettings.Optional.Get("ScreenshotMode", false.ToString()), out screenshotMode);
                }

                return screenshotMode;
            }
            set
            {
                screenshotMode = value;
                EngineSettings.Optional.Set("ScreenshotMode", value.ToString());
            }
        }

        public static bool UsePathCaching
        {
            get
            {
                if (!usePathCachingLoaded)
                {
                    usePathCachingLoaded = true;
                    // Defaults to false, and any stored text other than a form of "True" keeps it
                    // off.
                    bool.TryParse(EngineSettings.Optional.Get("UsePathCaching", false.ToString()), out usePathCaching);
                }

                return usePathCaching;
            }
            set
            {
                usePathCaching = value;
                EngineSettings.Optional.Set("UsePathCaching", value.ToString());
            }
        }

        public static float SoundVolume
        {
            get
            {
                if(!soundVolumeLoaded)
                {
                    soundVolumeLoaded = true;

                    float defaultVolume = 1.0f;

                    // The 1.0 default is formatted with the same invariant culture used to parse
                    // it; with a comma-decimal device culture a default string could otherwise
                    // fail to parse or parse to a different number.
                    soundVolume = float.Parse(EngineSettings.Optional.Get("SoundVolume", defaultVolume.ToString(CultureInfo.InvariantCulture.NumberFormat)), CultureInfo.InvariantCulture.NumberFormat);
                }

                return soundVolume;
            }
            set
            {
                soundVolume = value;

                EngineSettings.Optional.Set("SoundVolume", soundVolume.ToString(CultureInfo.InvariantCulture.NumberFormat));
            }

        }

        public static float MusicVolume
        {
            get
            {
                if (!musicVolumeLoaded)
                {
                    musicVolumeLoaded = true;

                    // Music defaults to 0.6, lower than the 1.0 default for sound effects.
                    float defaultVolume = 0.6f;

                    // Parsed with the invariant culture like SoundVolume; the setter below writes
                    // in the same format, so the round trip keeps the value.
                    musicVolume = float.Parse(EngineSettings.Optional.Get("MusicVolume", defaultVolume.ToString(CultureInfo.InvariantCulture.NumberFormat)), CultureInfo.InvariantCulture.NumberFormat);
                }

                return musicVolume;
            }
            set
            {
                musicVolume = value;

                EngineSettings.Optional.Set("MusicVolume", musicVolume.ToString(CultureInfo.InvariantCulture.NumberFormat));
            }
        }

        public static String[] SupportedLanguages
        {
            get
            {
                if (supportedLanguages == null)
                {
                    // Joins the enum names with ", " and no trailing separator, giving "English,
                    // German, ..., Dutch" for the nine members.
                    string defaultLanguages = "";

                    DefaultLanguages[] e = EnumHelper.GetValues<DefaultLanguages>();
                    for (int i = 0; i < e.Length; i++)
                    {
                        defaultLanguages += e[i] + (i < e.Length - 1 ? ", " : "");
                    }


                    // The default text is split back into an array so its length can be compared
                    // with the stored list.
                    string[] defaultLanguagesArray = StringHelper.Split(defaultLanguages, ", ");
                    supportedLanguages = StringHelper.Split(EngineSettings.Optional.Get("SupportedLanguages", defaultLanguages), ", ");
                    // The stored list is used only when it has exactly as many entries as the
                    // enum; a stored list of three languages is discarded and all nine defaults
                    // are used.
                    if (supportedLanguages.Length != defaultLanguagesArray.Length)
                    {
                        supportedLanguages = defaultLanguagesArray;
                    }
                }

                return supportedLanguages;
            }
            set
            {
                // Null or empty input is ignored and nothing is written.
                if (value == null || value.Length == 0)
                {
                    return;
                }

                string languages = "";
                for (int i = 0; i < value.Length; i++)
                {
                    // Every entry, including the last, is followed by ", ".
                    languages += value[i] + ", ";
                }

                // Only the settings store is updated; the cached array is refilled by the getter
                // only while it is null.
                EngineSettings.Optional.Set("SupportedLanguages", languages);
            }
        }


        /// <summary>
        /// Maps a locale code to a DefaultLanguages name by its first segment, falling back to
        /// English: "pt-BR" becomes "pt_br", is cut to "pt" and returns "Portuguese", while "ja"
        /// returns "English". A null code throws at ToLower.
        /// </summary>
        public static String GetSupportedLanguageFromCode(String languageCode)
        {
            languageCode = languageCode.ToLower();

            // Preset so that any code not matched by the switch returns English.
            string lang = DefaultLanguages.English.ToString();

            // Treating "-" and "_" alike lets both "en-US" and "en_US" reduce to "en".
            languageCode = languageCode.Replace("-", "_");
            if (languageCode.Contains("_"))
            {
                languageCode = StringHelper.Split(languageCode, "_")[0];
            }


            switch (languageCode)
            {
                case "de":
                    lang = DefaultLanguages.German.ToString();
                    break;
                case "en":
                    lang = DefaultLanguages.English.ToString();
                    break;
                case "fr":
                    lang = DefaultLanguages.French.ToString();
                    break;
                case "pt":
                    lang = DefaultLanguages.Portuguese.ToString();
                    break;
                case "es":
                    lang = DefaultLanguages.Spanish.ToString();
                    break;
                case "ru":
                    lang = DefaultLanguages.Russian.ToString();
                    break;
                case "ko":
                    lang = DefaultLanguages.Korean.ToString();
                    break;
                case "zh":
                // Both "zh" and "ch" map to Chinese.
                case "ch":
                    lang = DefaultLanguages.Chinese.ToString();
                    break;
                case "nl":
                    lang = DefaultLanguages.Dutch.ToString();
                    break;
            }

            return lang;
        }

        /// <summary>
        /// Read straight from the engine without caching. A new value is applied only when it
        /// matches an entry of SupportedLanguages exactly and case-sensitively; any other value is
        /// dropped without error and the engine language stays as it was.
        /// </summary>
        public static String Language
        {
            get { return EngineSettings.Language; }
            set
            {
                bool languageSupported = false;

                // The first access here may load SupportedLanguages from the settings store; the
                // loop keeps scanning after a match, which does not change the result.
                foreach (String supportedLanguage in SupportedLanguages)
                {
                    if (supportedLanguage == value)
                    {
                        languageSupported = true;
                    }
                }

                if (languageSupported)
                {
                    EngineSettings.Language = value;
                }
            }
        }

        /// <summary>
        /// Always false: the getter sets it once on first read, and there is no setter and no
        /// stored key.
        /// </summary>
        public static bool HdPhysics
        {
            get
            {
                if(!hdPhysicsLoaded)
                {
                    hdPhysicsLoaded = true;
                    hdPhysics = false;
                }

                return hdPhysics;
            }
        }

        /// <summary>
        /// Defaults to false; like the other TryParse-based options, unparsable stored text also
        /// yields false.
        /// </summary>
        public static bool DynamicController
        {
            get
            {
                if(!dynamicControllerLoaded)
                {
                    dynamicControllerLoaded = true;
                    bool.TryParse(EngineSettings.Optional.Get("DynamicController", false.ToString()),
                                  out dynamicController);
                }
                return dynamicController;
            }
            set
            {
                dynamicController = value;
                EngineSettings.Optional.Set("DynamicController", value.ToString());
            }
        }

        public static bool TabletControls
        {
            get
            {
                // tabletControlsLoaded is not set in this block, so the stored text is read and
                // parsed again on every access.
                if(!tabletControlsLoaded)
                {
                    tabletControlsController = true;
                    // The default is the inverse of SmallDevice, "False" on small devices and
                    // "True" otherwise. TryParse overwrites the preset true, so unparsable stored
                    // text gives false.
                    bool.TryParse(EngineSettings.Optional.Get("TabletControls", (!SmallDevice).ToString()), out tabletControlsController);
                }

                return tabletControlsController;
            }
            set
            {
                tabletControlsController = value;
                EngineSettings.Optional.Set("TabletControls", value.ToString());
            }
        }

        public static bool AllowPushNotifications
        {
            get
            {
                if(!pushNotificationLoaded)
                {
                    pushNotificationLoaded = true;
                    // Defaults to true, but unparsable stored text gives false.
                    bool.TryParse(EngineSettings.Optional.Get("AllowPushNotifications", true.ToString()), out allowPushNotifications);
                }

                return allowPushNotifications;
            }
            set
            {
                allowPushNotifications = value;
                EngineSettings.Optional.Set("AllowPushNotifications", value.ToString());
            }
        }

        /// <summary>
        /// The key is stored as "ContollerVisibility", spelled as in the property name, and reads
        /// and writes must keep that spelling to reach the same entry. The default is 1.0.
        /// </summary>
        public static float ContollerVisibility
        {
            get
            {
                if (!controllerVisibilityLoaded)
                {
                    controllerVisibilityLoaded = true;

                    float defaultAlpha = 1.0f;

                    controllerVisibility = float.Parse(EngineSettings.Optional.Get("ContollerVisibility", defaultAlpha.ToString(CultureInfo.InvariantCulture.NumberFormat)), CultureInfo.InvariantCulture.NumberFormat);
                }

                return controllerVisibility;
            }
            set
            {
                controllerVisibility = value;

                EngineSettings.Optional.Set("ContollerVisibility", controllerVisibility.ToString(CultureInfo.InvariantCulture.NumberFormat));
            }
        }

        public static float UiScaler
        {
            get
            {
                if(!uiScalerLoaded)
                {
                    uiScalerLoaded = true;
                    float defaultValue = 1f;
                    // Small devices default to 1.2 instead of 1; a stored value overrides either
                    // default.
                    if(SmallDevice)
                    {
                        defaultValue = 1.2f;
                    }

                    uiScaler = float.Parse(EngineSettings.Optional.Get("UiScaler", defaultValue.ToString(CultureInfo.InvariantCulture.NumberFormat)), CultureInfo.InvariantCulture.NumberFormat);
                }
                return uiScaler;
            }
            set
            {
                uiScaler = value;
                EngineSettings.Optional.Set("UiScaler", uiScaler.ToString(CultureInfo.InvariantCulture.NumberFormat));
            }
        }

        public static float PadScaler
        {
            get
            {
                if(!padScalerLoaded)
                {
                    padScalerLoaded = true;

                    float defaultValue = 1f;
                    // Same default rule as UiScaler, kept under its own key so the two scalers can
                    // differ.
                    if (SmallDevice)
                    {
                        defaultValue = 1.2f;
                    }

                    padScaler = float.Parse(EngineSettings.Optional.Get("PadScaler", defaultValue.ToString(CultureInfo.InvariantCulture.NumberFormat)), CultureInfo.InvariantCulture.NumberFormat);
                }
                return padScaler;
            }
            set
            {
                padScaler = value;
                EngineSettings.Optional.Set("PadScaler", padScaler.ToString(CultureInfo.InvariantCulture.NumberFormat));
            }
        }

        public static bool AutoUpgradeSkills
        {
            get
            {
                if (!autoUpgradeSkillsLoaded)
                {
                    // Defaults to true; bool.Parse accepts the lower-case "true" here as well as
                    // the "True" the setter writes, but throws on other text.
                    autoUpgradeSkills = bool.Parse(EngineSettings.Optional.Get("AutoUpgradeSkills", "true"));
                    autoUpgradeSkillsLoaded = true;
                }

                return autoUpgradeSkills;
            }
            set
            {
                autoUpgradeSkills = value;
                EngineSettings.Optional.Set("AutoUpgradeSkills", autoUpgradeSkills.ToString(CultureInfo.InvariantCulture));
                // Unlike most setters here, this one marks the value loaded, so the getter never
                // re-reads the store after a set.
                autoUpgradeSkillsLoaded = true;
            }
        }

        public static bool AutoUpgradeItems
        {
            get
            {
                if (!autoUpgradeItemsLoaded)
                {
                    autoUpgradeItems = bool.Parse(EngineSettings.Optional.Get("AutoUpgradeItems", "true"));
                    autoUpgradeItemsLoaded = true;
                }

                return autoUpgradeItems;
            }
            set
            {
                autoUpgradeItems = value;
                EngineSettings.Optional.Set("AutoUpgradeItems", autoUpgradeItems.ToString(CultureInfo.InvariantCulture));
                // As with AutoUpgradeSkills, marking it loaded keeps the getter from reading the
                // store after a set.
                autoUpgradeItemsLoaded = true;
            }
        }

        public static bool DisableTutorialNotification
        {
            get
            {
                if(!disableTutorialNotificationLoaded)
                {
                    // The Loaded flag takes the TryParse result, so stored text that fails to
                    // parse leaves the value false and is parsed again on each access until a
                    // parsable value is stored.
                    disableTutorialNotificationLoaded = Boolean.TryParse(EngineSettings.Optional.Get("DisableTutorialNotification", false.ToString()), out disableTutorialNotification);
                }

                return disableTutorialNotification;
            }
            set
            {
                disableTutorialNotification = value;
                EngineSettings.Optional.Set("DisableTutorialNotification", value.ToString(CultureInfo.InvariantCulture));
            }
        }


        public static bool DisableAdvancedTutorialNotification
        {
            get
            {
                if (!disableAdvancedTutorialNotificationLoaded)
                {
                    // Same pattern as DisableTutorialNotification: it defaults to false and is
                    // retried on each access while the stored text fails to parse.
                    disableAdvancedTutorialNotificationLoaded = Boolean.TryParse(EngineSettings.Optional.Get("DisableAdvancedTutorialNotification", false.ToString()), out disableAdvancedTutorialNotification);
                }

                return disableAdvancedTutorialNotification;
            }
            set
            {
                disableAdvancedTutorialNotification = value;
                EngineSettings.Optional.Set("DisableAdvancedTutorialNotification", value.ToString(CultureInfo.InvariantCulture));
            }
        }


        public static bool DisablePcVersionNotification
        {
            get
            {
                if (!disablePcVersionNotificationLoaded)
                {
                    // Same pattern again; only a successful parse stops later reads of the store.
                    disablePcVersionNotificationLoaded = Boolean.TryParse(EngineSettings.Optional.Get("DisablePcVersionNotification", false.ToString()), out disablePcVersionNotification);
                }

                return disablePcVersionNotification;
            }
            set
            {
                disablePcVersionNotification = value;
                EngineSettings.Optional.Set("DisablePcVersionNotification", value.ToString(CultureInfo.InvariantCulture));
            }
        }
    }
}
