/*
 * Loads translated strings for one language from an XML content file and serves them through
 * static lookups and the engine's localization interface. A single shared instance, created lazily
 * as English, is replaced whenever a different language is set. Each replacement is also installed
 * as Delta.UserInterface.I18n.Localization.Instance. Lookups try the current language's map, then
 * a static fallback map filled by the first English load, and finally return the identifier
 * itself. Placeholders #0 to #9 in a found string are replaced by the given argument values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Delta;
using Delta.Utilities.Xml;
using Delta.ContentSystem.Xml;
using Delta.UserInterface.I18n;
using static SoulcraftArena.Setup;

namespace SoulcraftArena.I18n
{
    public class Language : IXmlSavable, ILocalization
    {
        public const int XmlVersion = 1;

        const string LanguageFileKeyword = "LanguageFile";
        const string LanguageKeyword = "Language";
        const string TranslationListKeyword = "TranslationList";

        /// <summary>
        /// The current shared instance. Read it through instance so a default English one is
        /// created when none exists.
        /// </summary>
        static Language internalInstance;
        string currentLanguage;

        Dictionary<string, string> stringMap;
        /// <summary>
        /// Shared across instances and created by whichever instance loads first. Only an English
        /// first load puts entries in it, and later loads never add to it.
        /// </summary>
        static Dictionary<string, string> fallbackStringMap;

        static Language instance
        {
            get
            {
                if (internalInstance == null)
                {
                    SetInternalInstance(new Language("English"));
                }
                return internalInstance;
            }
        }

       Language()
        {
            stringMap = new Dictionary<string, string>();
        }

        Language(string languageIdentifier)
            : this()
        {
            currentLanguage = languageIdentifier;

            LoadCurrentLanguage();
        }

        void LoadCurrentLanguage()
        {
            // The content name is the prefix plus the identifier, so English reads lang_English.
            XmlContent content = new XmlContent("lang_" + currentLanguage);
            // Without content or a Language child nothing is loaded, and this instance's map stays
            // empty.
            if (content.XmlData != null)
            {
                XmlInfo info = new XmlInfo(content.XmlData);

                XmlNode node = content.XmlData.GetChild(LanguageKeyword, false);
                if (node != null)
                {
                    LoadFromXml(node, info);

                    info.LoadSaveFinished();
                }
            }
        }

        public void SaveCurrentLanguage(string filename)
        {
            // Writes the same layout that LoadCurrentLanguage reads: a LanguageFile root with a
            // Language child holding the translation list.
            XmlNode node = new XmlNode(LanguageFileKeyword, true);

            XmlInfo info = new XmlInfo(node, XmlVersion, LoadSaveMode.SAVE);

            SaveToXml(node, info);

            info.LoadSaveFinished();

            node.Save(filename);
        }

        public void SetLanguageByIdentifer(string languageIdentifier)
        {
            SetLanguage(languageIdentifier);
        }

        /// <summary>
        /// Only a first or different identifier builds a new instance, which rereads the file. The
        /// same identifier keeps the current maps.
        /// </summary>
        public static void SetLanguage(string languageIdentifier)
        {
            if (internalInstance == null)
            {
                SetInternalInstance(new Language(languageIdentifier));
            }
            else
            {
                if (instance.currentLanguage != languageIdentifier)
                {
                    SetInternalInstance(new Language(languageIdentifier));
                }
            }
        }

        public static void LoadFallbackLanguage()
        {
            // Always builds a fresh English instance, even when English is already current.
            SetInternalInstance(new Language(DefaultLanguages.English.ToString()));
        }

        static void SetInternalInstance(Language lang)
        {
            internalInstance = lang;
            Delta.UserInterface.I18n.Localization.Instance = lang;
        }

        public string GetText(string identifier, params string[] args)
        {
            // Goes through the static lookup, so it reads the shared instance's map, which need
            // not be this object's.
            return Get(identifier, true, args);
        }

        public static string Get(string identifier, params string[] args)
        {
            return Get(identifier, true, args);
        }

        public static string Get(string identifier, bool isIdentifier, params string[] args)
        {
            // Text that is not an identifier is returned literally with arguments applied, unless
            // it starts with '#'. For example, Get("#Title", false) looks up Title.
            if (!isIdentifier)
            {
                if (identifier.Length >= 1 && identifier[0] == '#')
                {
                    identifier = identifier.Substring(1, identifier.Length - 1);
                }
                else
                {
                    return ApplyTextArguments(identifier, args);
                }
            }

            String resultString;
            // Empty translations are skipped so they fall through to the fallback map. A
            // backslash-N sequence is turned into backslash-n.
            if (instance.stringMap.TryGetValue(identifier, out resultString) && resultString.Length > 0)
            {
                resultString = resultString.Replace("\\N", "\\n");
                return ApplyTextArguments(resultString, args);
            }

            if (fallbackStringMap.TryGetValue(identifier, out resultString))
            {
                // ToUpper also turns a backslash-n sequence into backslash-N, which the next
                // Replace turns back.
                resultString = resultString.ToUpper();
                resultString = resultString.Replace("\\N", "\\n");
                return ApplyTextArguments(resultString, args);
            }

            // With no translation, the bare identifier is shown, without any leading '#'.
            return identifier;
        }

        static string ApplyTextArguments(string text, params string[] args)
        {
            if (args == null)
            {
                return text;
            }

            // Only the first ten arguments are used. With text "Hit #0 for #1" and arguments Orc
            // and 5, the result is "Hit Orc for 5".
            int count = Math.Min(10, args.Length);
            for (int i = 0; i < count; i++)
            {
                text = text.Replace("#" + i, args[i]);
            }

            return text;
        }

        public void SetIdentifier(int identifier)
        {
            // nothing here
        }

        public int GetIdentifier(bool tellIfIdentifierNeeded)
        {
            return -1;
        }

        public XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            // Entries are written in the dictionary's enumeration order.
            XmlNode node = info.SaveToXml(parentNode, LanguageKeyword, this);

            IList<TranslationItem> translations = new List<TranslationItem>();
            foreach (string key in stringMap.Keys)
            {
                translations.Add(new TranslationItem(key, stringMap[key]));
            }
            info.ListToXml(node, TranslationListKeyword, translations);

            return node;
        }

        public void LoadFromXml(XmlNode node, XmlInfo info)
        {
            IList<TranslationItem> translations = info.ListFromXml<TranslationItem>(node, TranslationListKeyword);

            bool isFallback = (fallbackStringMap == null);
            if (isFallback == true)
            {
                fallbackStringMap = new Dictionary<string, string>();
            }
            foreach (TranslationItem translationItem in translations)
            {
                // Dictionary.Add throws when a key repeats in the file.
                stringMap.Add(translationItem.Key, translationItem.Translation);

                // English is compared by its enum name, which matches the identifier used by
                // LoadFallbackLanguage and by the default instance.
                if (currentLanguage == DefaultLanguages.English.ToString() && isFallback == true)
                {
                    fallbackStringMap.Add(translationItem.Key, translationItem.Translation);
                }
            }
        }
    }

    /// <summary>
    /// One key and its translation, stored as the Key and Translation attributes of a
    /// TranslationItem node.
    /// </summary>
    public class TranslationItem : IXmlSavable
    {
        public const string TranslationItemKeyword = "TranslationItem";

        const string KeyProperty = "Key";
        const string TranslationProperty = "Translation";

        public string Key { get; set; }

        public string Translation { get; set; }

        public TranslationItem()
        {
            Key = "";
            Translation = "";
        }

        public TranslationItem(string key, string translation)
        {
            Key = key;
            Translation = translation;
        }

        public void SetIdentifier(int identifier)
        {
            // nothing here
        }

        public int GetIdentifier(bool tellIfIdentifierNeeded)
        {
            return -1;
        }

        public XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = info.SaveToXml(parentNode, TranslationItemKeyword, this);

            node.AddAttribute(KeyProperty, Key);
            node.AddAttribute(TranslationProperty, Translation);

            return node;
        }

        public void LoadFromXml(XmlNode node, XmlInfo info)
        {
            Key = node.GetAttribute(KeyProperty, false);
            Translation = node.GetAttribute(TranslationProperty, false);
        }
    }
}
