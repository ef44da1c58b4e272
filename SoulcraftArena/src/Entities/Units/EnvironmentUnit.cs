/*
 * Builds a neutral-team unit named "Environment" that cannot be stunned, at an optional position
 * and orientation.
 */
using Delta.Utilities.Datatypes;

namespace SoulcraftArena.Entities.Units
{
    /// <summary>
    /// A neutral environment unit that can't be stunned
    /// </summary>
    [Android.Runtime.Preserve(AllMembers = true)]
    public class EnvironmentUnit : BaseUnit
    {
        public EnvironmentUnit() : this(Vector.Zero, Vector.Zero)
        {

        }

        public EnvironmentUnit(Vector setPosition) : this(setPosition, Vector.Zero)
        {

        }

        /// <summary>
        /// The name is fixed, and team and stun immunity are set after the base constructor,
        /// overriding whatever it assigned.
        /// </summary>
        public EnvironmentUnit(Vector setPosition, Vector setOrientation) : base("Environment", setPosition, setOrientation)
        {
            Team = UnitTeam.Neutral;
            Stunable = false;
        }
    }
}
