/*
 * Bundles a hit's strength, damage type, reflected flag and armor table into a struct that travels
 * over the network. The writer emits Strength, DamageType as an int, IsReflected, then the armor
 * table as a list of zero or one entries; the reader consumes the same fields in that same order.
 */
using System.Collections.Generic;
using System.IO;

using SoulcraftArena.Entities.Units;
using SoulcraftArena.Helpers;

using SoulcraftArenaServerDatatypes;
using SoulcraftPhysics;
using Delta.Rendering.Basics.Materials;
using Delta.Rendering.Basics.Fonts;
using Delta.Utilities.Datatypes;
using Delta.Rendering.Graphic;
using Delta.UserInterface;
using Delta.Engine;

namespace SoulcraftArena.Engine
{
    /// <summary>
    /// Defines a damage which can be passed to units.
    /// </summary>
    public struct Damage : INetworkData
    {
        #region Fields
        public float Strength;
        public ArmorModifiers ArmorModifiers;
        public DamageType DamageType;
        public bool IsReflected;
        #endregion

        #region Constructor
        public Damage(float strength, ArmorModifiers armorModifiers, DamageType damageType) : this(strength, armorModifiers, damageType, false)
        {
        }
        public Damage(float strength, ArmorModifiers armorModifiers, DamageType damageType, bool isReflected)
        {
            Strength = strength;
            ArmorModifiers = armorModifiers;
            DamageType = damageType;
            IsReflected = isReflected;
        }
        #endregion

        #region INetworkData Members

        public void WriteToStream(BinaryWriter writer, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            writer.Write(Strength);
            writer.Write((int)DamageType);
            writer.Write(IsReflected);

            // Wrapping the possibly null reference in a list lets its absence travel as an empty
            // list instead of needing a separate flag.
            IList<ArmorModifiers> armorModifiers = new List<ArmorModifiers>();
            if (ArmorModifiers != null)
            {
                armorModifiers.Add(ArmorModifiers);
            }
            ObjectHelper.ListToStream(writer, mode, armorModifiers);
        }

        public void ReadFromStream(BinaryReader reader, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            Strength = reader.ReadSingle();
            // The int cast must mirror the write side, so reordering DamageType values changes the
            // meaning of ints already written.
            DamageType = (DamageType)reader.ReadInt32();
            IsReflected = reader.ReadBoolean();

            IList<ArmorModifiers> armorModifiers = ObjectHelper.ListFromStream<ArmorModifiers>(reader, mode);
            // When the list is empty the field is not reset, so a reused struct keeps whatever
            // ArmorModifiers it already held.
            if (armorModifiers.Count > 0)
            {
                ArmorModifiers = armorModifiers[0];
            }
        }
        #endregion
    }
}
