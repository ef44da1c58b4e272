using System.Collections.Generic;
using Delta.ContentSystem.Xml;
using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;

namespace SoulcraftArena.Helpers.Feedback
{
    /// <summary>
    /// Manages the survey flow
    /// </summary>
    public class SurveyManager : IXmlSavable
    {
        /// <summary> Default file </summary>
        public static readonly string DefaultFilePath = @"SurveyManager.xml";
        /// <summary>
        /// Name of the root node written by Save; Load does not check it and only looks for a
        /// SurveyManager child below the root.
        /// </summary>
        public const string SurveyManagerFileKeyword = "SurveyManagerFile";

        public const string SurveyManagerKeyword = "SurveyManager";
        private const string SurveyQuestionListProperty = "SurveyQuestions";

        private static SurveyManager singletonInstance;
        // List of possible survey questions (a subset of this will be chosen per Survey)
        private IList<SurveyQuestion> surveyQuestionList;
        // Whether the survey questions have been loaded from file yet
        private bool isLoaded;

        /// <summary> Singleton Design Pattern implementation </summary>
        public static SurveyManager Instance
        {
            get
            {
                if (singletonInstance == null)
                {
                    singletonInstance = new SurveyManager();
                    // The first access loads from content, so a failed load leaves an empty but
                    // cached instance that never retries on its own.
                    singletonInstance.Load(true);
                }
                return singletonInstance;
            }
        }

        /// <summary> Constructor </summary>
        private SurveyManager()
        {
            this.surveyQuestionList = new List<SurveyQuestion>();
            this.isLoaded = false;
        }

        /// <summary> Returns a random survey question </summary>
        public SurveyQuestion GetRandomQuestion()
        {
            // The maximum is passed as Count - 1, so RandomHelper.RandomInt is taken to include
            // its upper bound here. An empty list makes this index fail.
            return this.surveyQuestionList[
                    RandomHelper.RandomInt(0, this.surveyQuestionList.Count - 1)];
        }

        /// <summary> Get the number of questions available to the system </summary>
        /// <returns> The number of questions available in the survey manager </returns>
        public int GetAvailableQuestionCount()
        {
            return this.surveyQuestionList.Count;
        }

        /// <summary> Returns a question from the survey list given the index number </summary>
        public SurveyQuestion GetQuestion(int index)
        {
            if (index >= 0 && index < this.surveyQuestionList.Count)
            {
                return this.surveyQuestionList[index];
            }
            return null;
        }

        /// <summary> Save this object as XML into a file </summary>
        /// <param name="filename"> Path to the file </param>
        public void Save(string filename)
        {
            var root = new XmlNode(SurveyManagerFileKeyword, true);
            // Saves with the default LoadSaveMode, the only mode in which SaveToXml writes the
            // question list.
            var info = new XmlInfo(root, 163, default(LoadSaveMode));
            this.SaveToXml(root, info);
            info.LoadSaveFinished();
            root.Save(filename);
        }

        /// <summary> Load survey questions from file </summary>
        /// <param name="fromContent"> Whether to load from content or not </param>
        public void Load(bool fromContent)
        {
            // Loads at most once per instance; isLoaded is set only on success, so a failed load
            // can be retried.
            if (this.isLoaded)
            {
                return;
            }

            XmlNode root = null;

            if (fromContent)
            {
                root = new XmlContent(SurveyManagerKeyword).XmlData;
            }
            else
            {
                // Reads from the Content folder under the base directory rather than through the
                // content system, from the same file name Save uses by default.
                root = XmlNode.LoadFile(DirectoryHelper.GetBaseDirectory() + "/Content/" + DefaultFilePath);
            }

            if (root != null)
            {
                XmlInfo info = new XmlInfo(root);
                var surveyNode = root.GetChild(SurveyManagerKeyword, false);
                if (surveyNode != null)
                {
                    this.LoadFromXml(surveyNode, info);
                    info.LoadSaveFinished();
                    // Set only when the SurveyManager node was found; a missing node keeps the
                    // empty list and isLoaded stays false.
                    this.isLoaded = true;
                }
            }
        }

        /// <summary> Not needed </summary>
        public void SetIdentifier(int identifier) { }

        /// <summary> Not needed </summary>
        public int GetIdentifier(bool tellIfIdentifierNeeded)
        {
            return -1;
        }

        /// <summary> Save object to Xml node </summary>
        /// <param name="parentNode"> The XmlNode to save to </param>
        /// <param name="info"> The XmlInfo object to save properties to </param>
        /// <returns> The created node </returns>
        public XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = info.SaveToXml(parentNode, SurveyManagerKeyword, this);
            if (info.Mode == default(LoadSaveMode))
            {
                info.ListToXml(node, SurveyQuestionListProperty, this.surveyQuestionList);
            }
            return node;
        }

        /// <summary> Load object state from Xml node </summary>
        /// <param name="node"> The XmlNode to load from </param>
        /// <param name="info"> The XmlInfo object to load xml properties from </param>
        public void LoadFromXml(XmlNode node, XmlInfo info)
        {
            if (info.Mode == default(LoadSaveMode))
            {
                // Replaces the whole list instead of merging into it, so questions already held
                // are dropped.
                this.surveyQuestionList = info.ListFromXml<SurveyQuestion>(node, SurveyQuestionListProperty);
            }
        }
    }
}
