using Delta.UserInterface.I18n;
using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;
using System.Globalization;

namespace SoulcraftArena.Helpers.Feedback
{
    /// <summary>
    /// A question that appears in the survey that is shown after a match is over,
    /// or at a random time when the user plays within an interval
    /// </summary>
    public class SurveyQuestion : IXmlSavable
    {
        public const string SurveyQuestionKeyword = "SurveyQuestion";
        private const string TrackingIdentifierProperty = "UniqueTrackingIdentifier";
        private const string QuestionTypeProperty = "QuestionType";
        private const string QuestionTextProperty = "QuestionText";
        private const string DefaultAnswerProperty = "DefaultAnswer";
        private const string MultipleChoiceAnswerListProperty = "MultipleChoiceAnswers";
        private const string MultiplceChoiceAnswerProperty = "MultipleChoiceAnswer";
        private const string MultipleChoiceAnswerTextProperty = "AnswerText";

        public int TrackingId;
        public QuestionType QuestionType;
        public string QuestionText;
        public int DefaultAnswerIndex;
        private string[] multipleChoiceAnswers;

        /// <summary> Constructor </summary>
        public SurveyQuestion() { }

        /// <summary> Gets a list of possible answers from which the user can pick depeneding on
        /// the question type </summary>
        public string[] GetPossibleAnswers()
        {
            switch (this.QuestionType)
            {
                case QuestionType.FreeText:
                    // Free text questions have no fixed answers, and callers must handle null
                    // here; unknown types also return null.
                    return null;
                case QuestionType.MultipleChoice:
                    return this.multipleChoiceAnswers;
                case QuestionType.WeightedQuestion:
                    // Weighted questions always offer five localized answers. The stored multiple
                    // choice answers are ignored for them.
                    return new [] { Localization.Get("survey_answer_a"),
                        Localization.Get("survey_answer_b"),
                        Localization.Get("survey_answer_c"),
                        Localization.Get("survey_answer_d"),
                        Localization.Get("survey_answer_e")};
            }
            return null;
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
            var node = info.SaveToXml(parentNode, SurveyQuestionKeyword, this);
            // Numbers are written with the invariant culture so that LoadFromXml can parse them
            // back on any device locale.
            node.AddAttribute(TrackingIdentifierProperty, 
                this.TrackingId.ToString(CultureInfo.InvariantCulture.NumberFormat));
            node.AddAttribute(QuestionTypeProperty, this.QuestionType.ToString());
            node.AddAttribute(QuestionTextProperty, this.QuestionText);
            node.AddAttribute(DefaultAnswerProperty, this.DefaultAnswerIndex.
                ToString(CultureInfo.InvariantCulture.NumberFormat));

            // The answers child is written only when answers exist, and LoadFromXml leaves the
            // array null when it is missing.
            if (this.multipleChoiceAnswers != null)
            {
                var answersNode = node.AddChild(MultipleChoiceAnswerListProperty);
                foreach (string answer in this.multipleChoiceAnswers)
                {
                    answersNode.AddChild(MultiplceChoiceAnswerProperty)
                        .AddAttribute(MultipleChoiceAnswerTextProperty, answer);
                }
            }

            return node;
        }

        /// <summary> Load object state from Xml node </summary>
        /// <param name="node"> The XmlNode to load from </param>
        /// <param name="info"> The XmlInfo object to load xml properties from </param>
        public void LoadFromXml(XmlNode node, XmlInfo info)
        {
            // int.Parse throws if the attribute is absent or not a number, so every stored
            // question needs a tracking id and a default answer.
            this.TrackingId = int.Parse(node.GetAttribute(TrackingIdentifierProperty, false),
                CultureInfo.InvariantCulture.NumberFormat);
            this.QuestionType =
                EnumHelper.ToEnum<QuestionType>(node.GetAttribute(QuestionTypeProperty, false));
            this.QuestionText = node.GetAttribute(QuestionTextProperty, false);
            this.DefaultAnswerIndex = int.Parse(node.GetAttribute(DefaultAnswerProperty, false),
                CultureInfo.InvariantCulture.NumberFormat);

            var answerNode = node.GetChild(MultipleChoiceAnswerListProperty);
            if (answerNode != null)
            {
                var xmlNodes = answerNode.GetAllChildren(MultiplceChoiceAnswerProperty);
                this.multipleChoiceAnswers = new string[xmlNodes.Length];
                for (int i = 0; i < xmlNodes.Length; ++i)
                {
                    var sNode = xmlNodes[i];
                    // The file stores localization keys; the array keeps the translated text.
                    // SaveToXml writes back that text, not the keys.
                    this.multipleChoiceAnswers[i] = 
                        Localization.Get(sNode.GetAttribute(MultipleChoiceAnswerTextProperty));
                }
            }
        }
    }
}
