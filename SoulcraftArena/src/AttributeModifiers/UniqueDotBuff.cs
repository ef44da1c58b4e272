#region Using Statements


using SoulcraftArena.Components;
using SoulcraftArena.Engine;

using Delta.Engine;
using Delta.UserInterface.Graphics2D.Elements;
using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;

using SoulcraftArena.Entities.Units;
using SoulcraftArena.Multiplayer;

using SoulcraftArenaServerDatatypes;

using System.IO;
using SoulcraftArena.Entities.Units.Player;

#endregion

namespace SoulcraftArena.AttributeModifiers
{
    /// <summary>
    /// A buff that applies damage over time.
    /// </summary>
    public class UniqueDotBuff : BaseBuff
    {
        #region Constants

        private const string IntervalProperty = "Interval";
        /// <summary>
        /// XML attribute for Key. Only XML saves Key; the binary stream methods never write it.
        /// </summary>
        private const string KeyProperty = "Key";

        #endregion

        #region Fields

        private float currentIntervalTime;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the interval
        /// </summary>
        /// <value>The modifier.</value>
        public ParameterValue Interval
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        /// <value>The key.</value>
        public ParameterString Key
        {
            get; 
            set;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="UniqueDotBuff"/> class.
        /// </summary>
        public UniqueDotBuff(ParameterValue setDuration, ParameterValue setModifier)
            : base (setDuration, setModifier)
        {
            // Both constructors create Interval and Key, so later code never sees them as null.
            Interval = new ParameterValue();
            Key = new ParameterString();
        }

        /// <summary>
        /// Creates a new instance of the <see cref="UniqueDotBuff"/> class.
        /// </summary>
        public UniqueDotBuff()
        {
            Interval = new ParameterValue();
            Key = new ParameterString();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Activates this modifier on the given target.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns>true if this instance was activated; otherwise, false.</returns>
        public override bool Activate(BaseUnit target)
        {
            // Deactivate buffs that are unique and have the same key
            foreach (AttributeModifier activeBuff in target.ActiveBuffs)
            {
                UniqueDotBuff activeUniqueBuff = activeBuff as UniqueDotBuff;
                // Only another UniqueDotBuff with the same key is replaced; buffs with other keys
                // stack.
                if (activeUniqueBuff != null && activeUniqueBuff.Key.Value == Key.Value)
                {
                    activeUniqueBuff.Deactivate();
                    // Stops at the first match, which also avoids going on with the loop after
                    // Deactivate may have changed ActiveBuffs.
                    break;
                }
            }

            // target is already used above, so a null target throws before base.Activate is
            // reached.
            return base.Activate(target);
        }

        /// <summary>
        /// Sets up the values from the given properties.
        /// </summary>
        /// <param name="componentProperties">The properties of the component caller.</param>
        public override void SetupParameters(ComponentProperties componentProperties)
        {
            base.SetupParameters(componentProperties);
            // Resolves Interval from the caller's properties, then scales it by the caller's
            // Interval multiplier.
            Interval.Value = componentProperties.GetMultiplier(ParameterValue.GetValue(Interval, componentProperties), ComponentMultiplierType.Interval);
            // Resolves Key from the caller's properties, so two buffs built from one template can
            // get different keys.
            Key.Value = ParameterString.GetValue(Key, componentProperties);
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public override AttributeModifier Clone()
        {
            UniqueDotBuff clone = base.Clone() as UniqueDotBuff;
            clone.Interval = Interval.Clone() as ParameterValue;
            // Deep-copies Key so SetupParameters on the clone does not change this template's key.
            clone.Key = Key.Clone() as ParameterString;

            return clone;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Checks the given condition.
        /// </summary>
        /// <param name="operation">The operation for fullfilling the condition.</param>
        /// <returns>true if condition was fulfilled.</returns>
        protected override bool FulFillsCondition(BuffConditionOperation operation)
        {
            if (base.FulFillsCondition(operation)) return true;

            switch (operation.ParameterName)
            {
                case BuffConditionParameterName.Interval:
                    return operation.ConditionValue.Fulfills(Interval.Value, operation.CheckType);
                case BuffConditionParameterName.Key:
                    // Key is a string, so only a BuffConditionString condition can match it.
                    return operation.ConditionValue.Fulfills(this.Key.Value, operation.CheckType);
            }

            return false;
        }

        /// <summary>
        /// Save to xml
        /// </summary>
        /// <param name="parentNode">The node.</param>
        /// <param name="info">The XmlInfo.</param>
        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);

            node.AddAttribute(IntervalProperty, Interval.ToString());
            node.AddAttribute(KeyProperty, Key.ToString());

            return node;
        }

        /// <summary>
        /// Handle data in XmlNode.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="info">The paths.</param>
        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

            Interval = ParameterValue.Parse(node.GetAttribute(IntervalProperty));
            Key = ParameterString.Parse(node.GetAttribute(KeyProperty));
        }

        /// <summary>
        /// Write the component parameter to the given stream using the given writer.
        /// </summary>
        /// <param name="writer">The binary writer to output to stream.</param>
        /// <param name="mode">The mode of writer.</param>
        public override void WriteComponentParamsToStream(BinaryWriter writer, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            base.WriteComponentParamsToStream(writer, mode);

            // Only Interval goes into the binary stream; Key comes from XML or SetupParameters.
            if (mode == ReadWriteMode.Permanent)
            {
                Interval.WriteToStream(writer, mode);
            }
        }

        /// <summary>
        /// Read the component parameter from the given stream using the given reader.
        /// </summary>
        /// <param name="reader">The reader to get values from.</param>
        /// <param name="mode">The mode of reader.</param>
        public override void ReadComponentParamsFromStream(BinaryReader reader, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            base.ReadComponentParamsFromStream(reader, mode);

            if (mode == ReadWriteMode.Permanent)
            {
                Interval.ReadFromStream(reader, mode);
            }
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Tick this modifier
        /// </summary>
        public override void Tick()
        {
            // Apply damage every interval
            if (Target == null) return;
            this.currentIntervalTime += Time.TickDelta;
            // Example: Interval 1 and an accumulated 2.3 give two hits, leaving 0.3. An Interval
            // of 0 or below deals no interval damage.
            while (this.Interval.Value > 0 && this.currentIntervalTime > this.Interval.Value)
            {
                // Reads the caster's current damage on every hit, so later stat changes affect
                // ticks still to come.
                float damage = Caster.StatProperties.GetStat(StatType.Damage);
                if(Caster is BasePlayer && ((BasePlayer) Caster).CharacterData != null && ((BasePlayer) Caster).CharacterData.DamageUpgraded > 0)
                {
                    // Example: DamageUpgraded 10 gives 1 + 10 * 0.005 = 1.05, so damage 200
                    // becomes 210.
                    damage *= 1f + ((BasePlayer) Caster).CharacterData.DamageUpgraded * 0.005f;//half a percent per level
                }

                // Modifier here is a factor on caster damage: 210 * 0.25 deals 52.5 per hit.
                Target.TakeDamage(this.Caster, new Damage(damage * this.Modifier.Value, new ArmorModifiers(), DamageType.Physical), true);
                this.currentIntervalTime -= this.Interval.Value;
            }

            base.Tick();
        }

        #endregion
    }
}
