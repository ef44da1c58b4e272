using System;
using SoulcraftArena.Skills;

namespace SoulcraftArena.Entities.Units
{
    /// <summary>
    /// Saves the current input properties what are can be changed in the gameplay.
    /// Used to deliver these to skills what depend on this properties.
    /// </summary>
    [Android.Runtime.Preserve(AllMembers = true)]
    public class InputProperties
    {
        #region Properties
        /// <summary>
        /// An array of default input values summed up with all changes by items, skills and other modifiers.
        /// </summary>
        public float[] Values { get; protected set; }
        #endregion

        #region Methods
        public InputProperties()
        {
            // One slot per enum value, indexed by its integer value; values that are never set
            // stay zero.
            Values = new float[Enum.GetNames(typeof(InputValueType)).Length];
            SetValue(InputValueType.AimAngle, 180f);
            SetValue(InputValueType.AimRange, 2.5f);
        }

        public void SetValue(InputValueType valueType, float value)
        {
            Values[(int)valueType] = value;
        }

        /// <summary>
        /// The caster argument is not used; the stored value is returned as is.
        /// </summary>
        public float GetValue(InputValueType valueType, BaseUnit caster)
        {
            return Values[(int)valueType];
        }
        #endregion
    }
}
