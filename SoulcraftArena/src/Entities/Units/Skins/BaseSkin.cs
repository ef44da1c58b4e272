using System.Collections.Generic;
using Delta.ContentSystem.Xml;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Preloading;
using Delta.Utilities.Xml;
using SoulcraftArena.Components;
using SoulcraftArena.Engine;
using Android.Runtime;

namespace SoulcraftArena.Entities.Units.Skins
{
    /// <summary>
    /// An base skin for all units. Holds animation and mesh data and outfits the unit.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class BaseSkin : IXmlSavable, IPreloadable<LowLevelPreloadData>
    {
        #region Static Variables
        /// <summary>
        /// The attribute in the unit's xml that loads the file that contains the unit's skin information.
        /// </summary>
        public const string BaseSkinFileKeyword = "BaseSkinFile";

        /// <summary>
        /// The keyword required for loading the unit's skin from its xml file.
        /// </summary>
        public const string SkinKeyword = "Skin";

        /// <summary>
        /// The name of the mesh to load.
        /// </summary>
        private const string MeshNameProperty = "MeshName";

        /// <summary>
        /// The name of the skin
        /// </summary>
        private const string SkinNameProperty = "SkinName";

        /// <summary>
        /// Scale of the skin
        /// </summary>
        private const string DefaultScaleProperty = "DefaultScale";

        /// <summary>
        /// The animation that should be run on this unit.
        /// </summary>
        private const string AnimationsProperty = "Animations";

        /// <summary>
        /// Contains the names (random selections) of used sounds by this unit
        /// </summary>
        private const string StepSoundsProperty = "StepSounds";

        /// <summary>
        /// The property containing all additional effect parameters of a weapon.
        /// </summary>
        private static readonly string EffectParameterListProperty = "EffectParameterList";
        #endregion

        #region Properties

        /// <summary>
        /// Name of the mesh that should be used to represent this unit.
        /// </summary>
        public string MeshName { get; set; }

        /// <summary>
        /// Name of the skin
        /// </summary>
        public string SkinName { get; set; }

        /// <summary>
        /// Default scale of the unit.
        /// </summary>
        public Vector DefaultScale { get; set; }

        /// <summary>
        /// Name of the animations that shall be used by this unit.
        /// One entry for each animation set of the unit, designed by its order.
        /// </summary>
        public string[] AnimationMetaNames { get; set; }

        /// <summary>
        /// Applies only if unit has the AlternatingFootSteps
        /// Name of the sounds that shall be used for this unit during movement.
        /// Steps are alternating between foots
        /// </summary>
        public List<string> StepSoundList{ get; set; }

        /// <summary>
        /// Describes the appearance of the health bar of this unit.
        /// </summary>
        public HealthBarInfo HealthBarInfo { get; set; }

        /// <summary>
        /// Describes the appearance of the minimap sprite of this unit.
        /// </summary>
        public MinimapInfo MinimapInfo { get; set; }

        /// <summary>
        /// List of additional work-on parameters for effects spawned on this skin.
        /// </summary>
        public IList<BaseParameter> EffectParameterList { get; set; }

        #endregion

        /// <summary>
        /// Sets all properties.
        /// </summary>
        public BaseSkin()
        {
            // An empty name rather than null, because GetPreloadData calls MeshName.Equals and
            // would throw on null.
            MeshName = "";
            // Starts as an empty list so GetPreloadData can iterate it even when no XML or
            // defaults were applied.
            EffectParameterList = new List<BaseParameter>();
        }

        /// <summary>
        /// Loads the unit's information from its xml file.
        /// </summary>
        /// <param name="contentName">File name of the unit.</param>
        public void LoadDefaultValues(bool fromContent, string contentName)
        {
            // Stays null if the file cannot be loaded, in which case nothing below runs and the
            // defaults from the constructor remain.
            XmlNode unitNode = null;

            if (fromContent)
            {
                XmlContent unitContent = new XmlContent(contentName);
                unitNode = unitContent.XmlData;
            }
            else
            {
                // Outside the content system the XML is read straight from disk: contentName
                // "Ghost" resolves to <base directory>/Content/Units/Ghost.xml.
                unitNode = XmlNode.LoadFile(DirectoryHelper.GetBaseDirectory() + "/Content/Units/" + contentName + ".xml");
            }

            if (unitNode != null)
            {
                XmlInfo unitInfo = new XmlInfo(unitNode);

                // The skin lives in a "Skin" child of the unit node; a unit file without one
                // leaves this skin untouched.
                XmlNode skinNode = unitNode.GetChild(SkinKeyword, false);

                // Load skin information
                if (skinNode != null)
                {
                    LoadFromXml(skinNode, unitInfo);
                    // Called after loading so the XmlInfo can complete any work it deferred during
                    // the load.
                    unitInfo.LoadSaveFinished();
                }
            }
        }

        /// <summary>
        /// Sets from a GameplayValues.xml Default BaseSkin.
        /// </summary>
        public void GetDefaultValues(string name)
        {
            // A missing entry or one of another type yields null, and then every property keeps
            // its current value.
            var dskin = GameplayValues.GetDefaultValueObject(name) as BaseSkin;

            if (dskin != null)
            {
                // These assignments share references with the default object, so arrays, lists and
                // info objects are not duplicated.
                MeshName = dskin.MeshName;

                SkinName = dskin.SkinName;

                DefaultScale = dskin.DefaultScale;

                AnimationMetaNames = dskin.AnimationMetaNames;

                StepSoundList = dskin.StepSoundList;

                HealthBarInfo = dskin.HealthBarInfo;

                MinimapInfo = dskin.MinimapInfo;

                // Unlike the other properties, effect parameters are cloned one by one, so
                // changing them here leaves the shared default intact.
                EffectParameterList = new List<BaseParameter>();

                if (dskin.EffectParameterList != null)
                {
                    foreach (BaseParameter parameter in dskin.EffectParameterList)
                    {
                        EffectParameterList.Add(parameter.Clone());
                    }
                }
            }
        }

        /// <summary>
        /// Gets preload data from the unit and stores it.
        /// </summary>
        /// <param name="data">In which the preload data shall be stored.</param>
        public void GetPreloadData(LowLevelPreloadData data)
        {
            // Preload mesh (not when unit uses the unit mesh)
            if (!MeshName.Equals(""))
            {
                // An empty mesh name means the unit supplies its own mesh, so there is nothing to
                // preload here.
                data.AddMesh(MeshName);
            }

            // Preload animations
            if (AnimationMetaNames != null && AnimationMetaNames.Length > 0)
            {
                data.AddAnimations(AnimationMetaNames);
            }

            // Preload sounds
            if (StepSoundList != null)
            {
                foreach (string soundName in StepSoundList)
                {
                    data.AddSound(soundName);
                }
            }

            // Only string parameters name an effect; other parameter types are skipped.
            foreach (var parameter in EffectParameterList)
            {
                if (parameter is ParameterString stringParameter)
                {
                    // preload count 1 for each effect type in our list, because effects can have a count set
                    data.AddEffectCount(stringParameter.Value, 1);
                }
            }
        }

        public void SetIdentifier(int identifier)
        {
        }

        public int GetIdentifier(bool tellIfIdentifierNeeded)
        {
            // -1 is returned regardless of the argument; skins carry no identifier.
            return -1;
        }

        /// <summary>
        /// Skins are only loaded, never saved.
        /// </summary>
        public XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Loads all actual skin information from a given xml node.
        /// </summary>
        public void LoadFromXml(XmlNode node, XmlInfo info)
        {
            // Only the default load mode reads anything; other modes leave the skin unchanged.
            if (info.Mode == LoadSaveMode.Default)
            {
                MeshName = node.GetAttribute(MeshNameProperty);

                SkinName = node.GetAttribute(SkinNameProperty);

                // An absent DefaultScale attribute is passed to Vector.FromString as-is; whatever
                // it returns becomes the scale.
                DefaultScale = Vector.FromString(node.GetAttribute(DefaultScaleProperty));

                string animationsString = node.GetAttribute(AnimationsProperty);

                if (animationsString == "")
                {
                    // Null instead of an empty array lets GetPreloadData skip animations with a
                    // single null check.
                    AnimationMetaNames = null;
                }
                else
                {
                    // The entries are not trimmed, so "Walk, Run" gives " Run" with a leading
                    // space.
                    AnimationMetaNames = animationsString.Split(',');
                }

                var healthBarInfoNode = node.GetChild("HealthBarInfo");
                if (healthBarInfoNode != null)
                {
                    // Without a HealthBarInfo child any earlier value is kept, which can come from
                    // GetDefaultValues.
                    HealthBarInfo = info.LoadFromXml<HealthBarInfo>(healthBarInfoNode);
                }

                var minimapInfoNode = node.GetChild("MinimapInfo");
                if (minimapInfoNode != null)
                {
                    MinimapInfo = info.LoadFromXml<MinimapInfo>(minimapInfoNode);
                }

                var tempSplit = new List<string>(node.GetAttribute(StepSoundsProperty).Split(','));
                // Walking backwards lets RemoveAt run without shifting entries that are still to
                // be checked.
                for (int index = tempSplit.Count - 1; index >= 0; index--)
                {
                    // Every space is removed, not only leading and trailing ones: " step 1
                    // ,,Step2" becomes ["step1", "Step2"].
                    tempSplit[index] = tempSplit[index].Replace(" ", string.Empty);
                    if (string.IsNullOrEmpty(tempSplit[index]))
                    {
                        // Empty entries left by doubled commas or a missing attribute are dropped,
                        // so the list may end up empty but never holds blanks.
                        tempSplit.RemoveAt(index);
                    }
                }

                StepSoundList = tempSplit;

                EffectParameterList = info.ListFromXml<BaseParameter>(node, EffectParameterListProperty);
            }
        }
    }
}
