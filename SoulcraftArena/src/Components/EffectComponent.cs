using Delta.Utilities.Datatypes;

namespace SoulcraftArena.Components
{
    using Engine;

    /// <summary>
    /// A native effect component, marked as managed when constructed, that can recolor all of its
    /// particles.
    /// </summary>
    public class EffectComponent : NativeEffectComponent
    {
        public EffectComponent()
        {
            this.IsManaged = true;
        }

        #region BaseComponent members

        /// <summary>
        /// Sets ParticleBlendColor on every emitter index from 0 to EmitterCount - 1.
        /// </summary>
        public void ChangeEffectColor(Color color)
        {
            for (int i = 0;i < effect.Effect.EmitterCount;i++)
            {
                effect.Effect.GetEmitter(i).ParticleBlendColor = color;
            }
        }
        #endregion
    }
}
