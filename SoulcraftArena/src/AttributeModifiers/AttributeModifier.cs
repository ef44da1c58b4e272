/*
 * Defines the shared base for buffs applied to units: a modifier value, the casting and receiving
 * units, and an active flag. Activate attaches the object to a target through AddBuff, and
 * Deactivate detaches it through RemoveBuff, so the two calls pair up. The same object saves its
 * modifier to XML, writes it to binary streams for multiplayer state, and resolves it against
 * component properties. Subclasses extend saving, loading, streaming and cloning by calling the
 * base first and then appending their own fields, which fixes the field order on the wire.
 */
using System;
using System.Collections.Generic;

using SoulcraftArena.Components;
using SoulcraftArena.Entities.Units;
using Delta.Engine;
using Delta.Graphics;
using Delta.Graphics.Camera;
using SoulcraftArena.Skills;
using SoulcraftArena.Multiplayer;
using SoulcraftArenaServerDatatypes;
using System.IO;
using Delta.Utilities.Helpers;
using SoulcraftArena.Engine;
using SoulcraftArena.Level;
using Delta.Utilities.Xml;
using Delta.Utilities.Helpers.Preloading;
using System.ComponentModel;

namespace SoulcraftArena.AttributeModifiers
{
    public abstract class AttributeModifier : IXmlSavable, INetworkObject, ICloneable<AttributeModifier>, IPreloadable<LowLevelPreloadData>
    {
        #region Attributes

        [Browsable(false)]
        public virtual bool IsActive { get; protected set; }
        #region behaviours

        [Browsable(false)]
        public ParameterValue Modifier
        {
            get;
            set;
        }
        #endregion

        #region other

        public const string BuffKeyword = "Buff";

        private const string ModifierProperty = "Modifier";

        [Browsable(false)]
        public BaseUnit Caster
        {
            get;
            set;
        }

        [Browsable(false)]
        public BaseUnit Target
        {
            get;
            set;
        }

        /// <summary>
        /// Defaults to true in the constructor; EffectBuff reads it to hide its effect while the
        /// target is inactive.
        /// </summary>
        public bool DeactivateWhenDead
        {
            get;
            protected set;
        }

        /// <summary>
        /// Defaults to SkillSlotType.All; buff conditions compare against it.
        /// </summary>
        public SkillSlotType SourceSkillSlotType
        {
            get;
            set;
        }

        #endregion

        #endregion

        #region Methods

        #region other

        public AttributeModifier(ParameterValue setModifier)
            : this()
        {
            Modifier = setModifier;
        }

        public AttributeModifier()
        {
            Caster = null;

            Modifier = new ParameterValue();
            DeactivateWhenDead = true;
            SourceSkillSlotType = SkillSlotType.All;
        }

        /// <summary>
        /// Returns false without changing any state when the target ignores buffs. Otherwise it
        /// records the target, adds this object to the target's buffs and marks it active. The
        /// target must not be null, because its IgnoreBuffs flag is read first.
        /// </summary>
        public virtual bool Activate(BaseUnit target)
        {
            if (target.IgnoreBuffs)
            {
                return false;
            }

            Target = target;
            
            Target.AddBuff(this);
            IsActive = true;

            return true;
        }

        public virtual void Tick()
        {
        }

        public virtual void Render()
        {
            return;
        }

        /// <summary>
        /// Clearing Target after RemoveBuff means a second call only resets IsActive and does not
        /// remove the buff again.
        /// </summary>
        public virtual void Deactivate()
        {
            IsActive = false;

            if (Target != null)
            {
                Target.RemoveBuff(this);
                Target = null;
            }
        }

        public virtual void GetPreloadData(LowLevelPreloadData data)
        {

        }

        public virtual void SetIdentifier(int identifier)
        {

        }

        public virtual int GetIdentifier(bool tellIfIdentifierNeeded)
        {
            return -1;
        }

        public virtual XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode attributeModifierNode = info.SaveToXml<AttributeModifier>(parentNode, BuffKeyword, this);

            attributeModifierNode.AddAttribute(ModifierProperty, Modifier.ToString());

            return attributeModifierNode;
        }

        public virtual void LoadFromXml(XmlNode node, XmlInfo info)
        {
            // Reads back the attribute written by SaveToXml through ParameterValue.Parse,
            // replacing the Modifier instance rather than updating it.
            Modifier = ParameterValue.Parse(node.GetAttribute(ModifierProperty));
        }

        /// <summary>
        /// Writes only the Modifier, and only in multiplayer state mode; other modes write nothing.
        /// ReadComponentParamsFromStream must read the same fields in the same order.
        /// </summary>
        public virtual void WriteComponentParamsToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            switch (mode)
            {
                case (ReadWriteMode.AsMultiplayerState):
                    Modifier.WriteToStream(writer, ReadWriteMode.AsMultiplayerState);
                    break;
                default:
                    break;
            }
        }

        public virtual void ReadComponentParamsFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            switch (mode)
            {
                case (ReadWriteMode.AsMultiplayerState):
                    Modifier.ReadFromStream(reader, ReadWriteMode.AsMultiplayerState);
                    break;
                default:
                    break;
            }
        }

        public virtual bool FulfillsConditions(IList<BuffConditionOperation> operations)
        {
            return false;
        }

        public virtual void SetupParameters(ComponentProperties componentProperties)
        {
            // The Modifier is first resolved against the component properties, then passed through
            // the modifier multiplier, and the result overwrites Modifier.Value.
            Modifier.Value = componentProperties.GetMultiplier(ParameterValue.GetValue(Modifier, componentProperties), ComponentMultiplierType.Modifier);
        }

        #endregion

        #region Multiplayer

        public int NetworkId
        {
            get;
            set;
        }

        public SyncMode Sync
        {
            get;
            set;
        }

        public bool WantSync
        {
            get;
            set;
        }

        /// <summary>
        /// In multiplayer state mode the stream holds NetworkId as an Int32, then the Modifier. The
        /// object is registered with the object manager before the id is written.
        /// </summary>
        public virtual void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            switch (mode)
            {
                case (ReadWriteMode.AsMultiplayerState):
                    MultiplayerSystem.Instance.ObjectManager.Register(this);

                    writer.Write(NetworkId);
                    Modifier.WriteToStream(writer, ReadWriteMode.AsMultiplayerState);
                    break;
            }
        }

        public virtual void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            switch (mode)
            {
                case (ReadWriteMode.AsMultiplayerState):
                    // Reading mirrors WriteToStream: the id is read first and the object is
                    // registered afterwards, so the id is already known at registration.
                    NetworkId = reader.ReadInt32();
                    MultiplayerSystem.Instance.ObjectManager.Register(this);
                    Modifier.ReadFromStream(reader, ReadWriteMode.AsMultiplayerState);
                    break;
            }
        }

        public bool IsNetRelevantForPlayer(int playerNumber)
        {
            return false;
        }

        public virtual AttributeModifier Clone()
        {
            // Activator.CreateInstance needs a public parameterless constructor on the concrete
            // type, which EffectBuff and the stat and static buffs provide. The clone copies the
            // caster, the active flag and a cloned Modifier. Target stays null, so the clone is
            // not attached to any unit.
            AttributeModifier clone = Activator.CreateInstance(this.GetType()) as AttributeModifier;

            clone.Caster = this.Caster;
            clone.IsActive = this.IsActive;
            clone.Modifier = this.Modifier.Clone() as ParameterValue;

            return clone;
        }

        #endregion

        #endregion
    }
}
