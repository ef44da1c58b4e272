using Delta.Utilities.Xml;
using Delta.Utilities.Datatypes;
using Delta.UserInterface.I18n;
using SoulcraftArena.Engine;
using SoulcraftArena.Entities.Units;
using Delta.ContentSystem.Xml;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Helpers;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArenaServerDatatypes;
using System.IO;
using System.ComponentModel;

namespace SoulcraftArena.Skills
{
    /// <summary>
    /// Base for all skills. It loads and saves XML, preloads, and registers with the multiplayer
    /// object manager when streamed.
    /// </summary>
    public abstract class BaseSkill : IXmlSavable, IPreloadable<LowLevelPreloadData>, INetworkObject
    {
        public const string SkillFileKeyword = "SkillFile";
        public const string SkillKeyword = "Skill";
        private const string NameProperty = "Name";
        private const string DescriptionProperty = "Description";
        private const string MaterialNameProperty = "MaterialName";
        private const string NormalSkillImageNameProperty = "NormalSkillImageName";

        protected string materialName;

        public abstract void Activate(bool direct, Vector direction);
        public abstract bool Deactivate(bool byServer);

        [BrowsableAttribute(false)]
        public virtual bool IsActive { get; protected set; }
        [BrowsableAttribute(false)]
        public virtual bool IsActiveServer { get; protected set; }

        [BrowsableAttribute(true)]
        [CategoryAttribute("General")]
        [DescriptionAttribute("Skill name")]
        public string Name { get; set; }
        [BrowsableAttribute(true)]
        [CategoryAttribute("General")]
        [DescriptionAttribute("Skill description")]
        public string Description { get; set; }
        [BrowsableAttribute(false)]
        public SkillSlotType Type { get; protected set; }
        [BrowsableAttribute(false)]
        public BaseUnit Caster { get; private set; }
        /// <summary>
        /// By default a skill can be activated only while it is not already active.
        /// </summary>
        public virtual bool CanActivate { get { return IsActive == false; } }
        [BrowsableAttribute(false)]
        [CategoryAttribute("UI")]
        [DescriptionAttribute("Name of skill icon")]
        [DisplayName("Skill icon")]
        public virtual string MaterialName
        {
            get
            {
                return materialName;
            }
            protected set
            {
                materialName = value;
            }
        }
        
        /// <summary>
        /// Defaults are set first, then overwritten by GetDefaultValues if a default object exists
        /// for this name. Keep this order.
        /// </summary>
        public BaseSkill(string setName, BaseUnit setCaster, SkillSlotType type)
        {
            IsActive = false;
            Name = setName;
            Description = "This is a base skill for every other skills.";
            Type = type;
            Caster = setCaster;
            materialName = "";
            NetworkId = -1;
            // Multiplayer sync is on by default, and NetworkId stays -1 until the stream assigns
            // one.
            Sync = SyncMode.Multiplayer;

            GetDefaultValues(setName);
        }

        public void GetDefaultValues(string setName)
        {
            // A missing or non-skill default object leaves the constructor values untouched.
            BaseSkill defaultSkill = GameplayValues.GetDefaultValueObject(setName) as BaseSkill;

            if(defaultSkill != null)
            {
                // Get name and icon.
                Name = defaultSkill.Name;
                Description = defaultSkill.Description;
                MaterialName = defaultSkill.MaterialName;
            }
        }

        public virtual void Tick(bool byServer)
        {
        }

        /// <summary>
        /// Sets the skill's caster.
        /// </summary>
        /// <param name="caster">The new caster.</param>
        public void SetCaster(BaseUnit caster)
        {
            Caster = caster;
        }

        /// <summary>
        /// Resets all states for this skill.
        /// </summary>
        /// <param name="resetCooldowns">Flag whether to reset cooldowns as well.</param>
        public virtual void Reset(bool resetCooldowns)
        {
            // Deactivates both the client side and the server side. The resetCooldowns flag is
            // ignored here and left to overrides.
            Deactivate(false);
            Deactivate(true);
        }

        /// <summary>
        /// Loads the skill's resources.
        /// </summary>
        public virtual void LoadResources()
        {

        }

        /// <summary>
        /// Loads all default values from content or skill file if possible.
        /// </summary>
        /// <param name="fromContent">Flag whether to get values from content.</param>
        public virtual void LoadDefaultValues(bool fromContent)
        {
            // The content or file name comes from the runtime class name, so renaming a skill
            // class changes the file it loads.
            LoadDefaultValues(fromContent, this.GetType().Name);
        }

        /// <summary>
        /// Loads all default values from content or skill file with the specified name if possible.
        /// </summary>
        /// <param name="fromContent">Flag whether to get values from content.</param>
        public void LoadDefaultValues(bool fromContent, string contentName)
        {
            // No data at all or data of a dynamic class
            XmlNode skillsNode = null;

            // Try loading from content
            if(fromContent)
            {
                // The name "ActiveSkill" is skipped for content loading, so skillsNode stays null
                // and nothing is loaded in that case.
                if(contentName != "ActiveSkill") // This might be dynamically created by the editor. Try loading its' roots file from file then instead.
                {
                    skillsNode = new XmlContent(contentName).XmlData;
                }
            }
            // Try loading from file
            else
            {
                // Searches Content\Skills recursively below the base directory. The first match
                // wins if several files share the class name.
                string[] files = DirectoryHelper.GetFilesRecursive(DirectoryHelper.GetBaseDirectory() + "\\Content\\Skills\\", this.GetType().Name + ".xml");
                
                if(files != null && files.Length > 0)
                {
                    skillsNode = XmlNode.LoadFile(files[0]);
                }
            }

            // Checking the nodes != null does not prevent any errors, it just avoids superfluous processing time.
            if(skillsNode != null)
            {
                XmlInfo info = new XmlInfo(skillsNode);
                // A file without a Skill child loads nothing, and the current values stay as they
                // are.
                XmlNode skillNode = skillsNode.GetChild(SkillKeyword, false);

                if(skillNode != null)
                {
                    LoadFromXml(skillNode, info);
                    // Called only after a successful load, so the info finishes just once per
                    // loaded node.
                    info.LoadSaveFinished();
                }
            }
        }

        /// <summary>
        /// Saves this skill to an Xml file.
        /// </summary>
        /// <param name="filename">The file path.</param>
        public void Save(string filename)
        {
            XmlNode skillFileNode = new XmlNode(SkillFileKeyword);

            // Create the XmlInfo.
            XmlInfo info = new XmlInfo(skillFileNode, 163, LoadSaveMode.LocalSave);

            SaveToXml(skillFileNode, info);

            info.LoadSaveFinished();

            // Writes the assembled tree to the given path.
            skillFileNode.Save(filename, false, true);
        }

        /// <summary>
        /// Gets the string to display this skill.
        /// </summary>
        /// <returns>Returns the skill name.</returns>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// The interface identifier is ignored here. Network identity lives in NetworkId instead,
        /// which the stream methods carry.
        /// </summary>
        public void SetIdentifier(int identifier)
        {
            // This is no network object.
        }

        public int GetIdentifier(bool tellIfIdentifierNeeded)
        {
            // This is no network object.
            return -1;

        }

        /// <summary>
        /// Only local save writes the name, description and icon. Other modes write the bare
        /// element.
        /// </summary>
        public virtual XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode thisNode =  info.SaveToXml(parentNode, SkillKeyword, this);

            switch(info.Mode)
            {
                // The local save mode.
                case LoadSaveMode.LocalSave:
                    thisNode.AddAttribute(NameProperty, Name);
                    thisNode.AddAttribute(DescriptionProperty, Description);
                    thisNode.AddAttribute(MaterialNameProperty, MaterialName);
                break;
            }

            return thisNode;
        }

        public virtual void LoadFromXml(XmlNode node, XmlInfo info)
        {
            switch(info.Mode)
            {
                // The local save mode.
                case LoadSaveMode.LocalSave:
                    // Missing attributes overwrite the current values with whatever GetAttribute
                    // returns.
                    Name = node.GetAttribute(NameProperty);
                    Description = node.GetAttribute(DescriptionProperty);
                    MaterialName = node.GetAttribute(MaterialNameProperty);
                    break;
            }
        }

        public virtual void GetPreloadData(LowLevelPreloadData data)
        {
        }

        public int NetworkId { get; set; }
        public SyncMode Sync { get; set; }
        public bool WantSync { get; set; }

        public virtual void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            // Registering before writing lets the object manager assign a NetworkId, which is then
            // sent.
            if(mode == ReadWriteMode.Read)
            {
                MultiplayerSystem.Instance.ObjectManager.Register(this);
                writer.Write(NetworkId);
            }
        }

        public virtual void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            if(mode == ReadWriteMode.Read)
            {
                // The receiver takes the sender's id first, then registers under that id. Swapping
                // these two steps would register the wrong id.
                NetworkId = reader.ReadInt32();
                MultiplayerSystem.Instance.ObjectManager.Register(this);
            }
        }

        /// <summary>
        /// Always false, so no player treats a skill as relevant on its own.
        /// </summary>
        public bool IsNetRelevantForPlayer(int playerNumber)
        {
            return false;
        }
    }
}
