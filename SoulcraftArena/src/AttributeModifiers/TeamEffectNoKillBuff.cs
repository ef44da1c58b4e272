#region Using Statements


using SoulcraftArena.Components;

#endregion

namespace SoulcraftArena.AttributeModifiers
{
    /// <summary>
    /// A buff that plays an team effect on the caster, which doesn't disappear after the death, unless its duration passes.
    /// </summary>
    public class TeamEffectNoKillBuff : TeamEffectBuff
    {
        #region Constructor

        /// <summary>
        /// Creates a new instance of the <see cref="TeamEffectNoKillBuff"/> class.
        /// </summary>
        /// <param name="effectName">Name of the effect.</param>
        /// <param name="boneName">Name of the bone.</param>
        /// <param name="setDuration">The set duration.</param>
        public TeamEffectNoKillBuff(ParameterString effectName, ParameterString boneName, ParameterValue setDuration, ParameterValue setModifier)
            : base(effectName, boneName, setDuration, setModifier)
        {
            // Keeps the effect running after death until its duration runs out.
            DeactivateWhenDead = false;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="TeamEffectNoKillBuff"/> class.
        /// </summary>
        public TeamEffectNoKillBuff()
        {
            // The parameterless constructor needs the same setting, so XML- or clone-built
            // instances also keep the effect after death.
            DeactivateWhenDead = false;
        }

        #endregion
        
    }
}
