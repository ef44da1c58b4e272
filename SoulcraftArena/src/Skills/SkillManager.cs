/*
 * Builds a catalog of skill names at construction by reading the SkillManager XML content. Each
 * Skill child of SkillList gives a name and a slot type. Every name goes into SkillDataDictionary
 * and SkillTypes, and names in the Common slot also go into CommonSkillTypes.
 */
using Delta.ContentSystem.Xml;
using Delta.Utilities.Xml;
using System.Collections.Generic;
namespace SoulcraftArena.Skills
{
    public class SkillManager
    {
        private const string SkillManagerProperty = "SkillManager";
        private const string SkillListProperty = "SkillList";
        private const string SkillProperty = "Skill";
        private const string TypeProperty = "Type";
        private const string SkillSlotTypeProperty = "SkillSlotType";

        // skill name, skill data
        public Dictionary<string, SkillData> SkillDataDictionary { get; set; }

        public List<string> SkillTypes { get; set; }

        public List<string> CommonSkillTypes { get; set; }

        public SkillManager()
        {
            SkillDataDictionary = new Dictionary<string, SkillData>();
            SkillTypes = new List<string>();
            CommonSkillTypes = new List<string>();

            GetSkillNames();
        }

        private void GetSkillNames()
        {
            var xmlContent = new XmlContent(SkillManagerProperty);

            XmlNode determineLevelNode = xmlContent.XmlData;

            // If the content or the list node is missing, the collections stay empty.
            if (determineLevelNode != null)
            {
                var info = new XmlInfo(determineLevelNode);

                var skillListNode = determineLevelNode.GetChild(SkillListProperty,false);

                if (skillListNode!=null)
                {
                    var skillNodes = skillListNode.GetAllChildren(SkillProperty);

                    foreach (var node in skillNodes)
                    {
                        var skillName = node.GetAttribute(TypeProperty);

                        // The last argument is Enum.Parse's ignoreCase flag, so slot names must
                        // match the enum's case exactly; an unknown name throws.
                        SkillSlotType skillSlotType = (SkillSlotType)System.Enum.Parse(typeof(SkillSlotType), node.GetAttribute(SkillSlotTypeProperty), false);

                        // Add throws on a repeated skill name, and the skills read before it stay
                        // in the collections.
                        SkillDataDictionary.Add(skillName, new SkillData(skillName, skillSlotType));
                        SkillTypes.Add(skillName);

                        if (skillSlotType == SkillSlotType.Common)
                        {
                            CommonSkillTypes.Add(skillName);
                        }
                    }
                }

                info.LoadSaveFinished();
            }
        }
    }
}
