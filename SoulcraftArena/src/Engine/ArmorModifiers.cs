/*
 * Holds a damage multiplier per armor kind, indexed by the UnitArmor value, and sends the whole
 * table over the network as floats in slot order.
 */
using System.IO;

using Delta.Utilities.Helpers;

using SoulcraftArena.Entities.Units;

namespace SoulcraftArena.Engine
{
    public class ArmorModifiers : SoulcraftArenaServerDatatypes.INetworkData
    {
        float[] modifiers;

        /// <summary>
        /// The parameterless form sets Fortified to 1, so Default and Fortified both multiply by 1.
        /// </summary>
        public ArmorModifiers() : this(1)
        {
        }
        /// <summary>
        /// Holds one slot per UnitArmor value. Only Default and Fortified are set; every other
        /// slot stays 0.
        /// </summary>
        public ArmorModifiers(float fortified)
        {
            modifiers = new float[EnumHelper.GetCount<UnitArmor>()];
            modifiers[(int)UnitArmor.Default] = 1f;
            modifiers[(int)UnitArmor.Fortified] = fortified;
        }

        public float GetModifier(UnitArmor armor)
        {
            return modifiers[(int)armor];
        }

        public void WriteToStream(BinaryWriter writer, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            // Writes one float per slot with no count in front, so the reading side must build an
            // array of the same UnitArmor count to stay aligned.
            for (int i = 0; i < modifiers.Length; i++)
            {
                writer.Write(modifiers[i]);
            }
        }

        public void ReadFromStream(BinaryReader reader, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            for (int i = 0; i < modifiers.Length; i++)
            {
                modifiers[i] = reader.ReadSingle();
            }
        }
    }
}
