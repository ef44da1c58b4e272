/*
 * Records each projectile of a batch in the caster's short-term memory under one key, then hands
 * the same list on unchanged. Effect resolves key and duration from the component properties,
 * clears the key, then remembers the projectiles one by one with that duration. Serialization
 * matches the other memory blocks. XML stores attributes by name. Binary streams write the key,
 * then the duration, and only in server messages.
 */
using SoulcraftArena.Entities.Projectiles;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Helpers;
using SoulcraftArena.Memory;
using Delta.Utilities.Xml;
using System;
using System.Collections.Generic;
using System.IO;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
    /// <summary>
    /// Remembers every projectile passing through under the key and returns the list unchanged, so
    /// it can sit in an effector chain.
    /// </summary>
    public class ShortTermMemoryProjectileEffector : BaseProjectileEffector
    {
        private const string KeyProperty = "Key";
        private const string DurationProperty = "Duration";
        
        public ParameterString Key { get; set; }
        public ParameterValue Duration { get; set; }

        public ShortTermMemoryProjectileEffector()
        {
            Key = new ParameterString();
            Duration = new ParameterValue();
        }

        public override IList<BaseProjectile> Effect(IList<BaseProjectile> projectiles)
        {
            var caster = ComponentProperties.GetUnit(ComponentUnitType.Caster);
            // Without a caster the projectiles pass through and nothing is remembered.
            if (caster == null)
                return projectiles;
            
            var memoryModule = caster.SkillSystem.ShortTermMemory;
            // The key falls back to the empty string and the duration to zero when the parameters
            // yield no value.
            var key = ParameterString.GetValue(Key, ComponentProperties, String.Empty);
            var duration = ParameterValue.GetValue(Duration, ComponentProperties, 0f);
            // The key is cleared once before the loop so this batch replaces the earlier one;
            // projectiles in the same batch accumulate.
            memoryModule.Forget(key);

            // Example: a batch of three projectiles leaves three entries under the key, all with
            // the same duration. An empty batch still clears the key, because Forget has already
            // run.
            foreach (var projectile in projectiles)
            {
                memoryModule.Remember(key, projectile, duration);
            }
            
            // The input list itself is returned, not a copy, so later effectors see the same list
            // and instances.
            return projectiles;
        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            var node = base.SaveToXml(parentNode, info);

            node.AddAttribute(KeyProperty, Key.ToString());
            node.AddAttribute(DurationProperty, Duration.ToString());

            return node;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            // Base attributes load before Key and Duration, matching the order in SaveToXml.
            base.LoadFromXml(node, info);

            Key = ParameterString.Parse(node.GetAttribute(KeyProperty));
            Duration = ParameterValue.Parse(node.GetAttribute(DurationProperty));
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            // Other modes end after the base data. ReadFromStream returns on the same check and
            // reads key then duration in the same order.
            if (mode != ReadWriteMode.ServerMessage) return;
            
            Key.WriteToStream(writer, mode);
            Duration.WriteToStream(writer, mode);
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            if (mode != ReadWriteMode.ServerMessage) return;
            
            Key.ReadFromStream(reader, mode);
            Duration.ReadFromStream(reader, mode);
        }

        public override BaseProjectileEffector Clone()
        {
            // Both parameters are cloned, so the copy and this effector never share Key or
            // Duration objects.
            var effector = base.Clone() as ShortTermMemoryProjectileEffector;
            effector.Key = Key.Clone() as ParameterString;
            effector.Duration = Duration.Clone() as ParameterValue;

            return effector;
        }
    }
}
