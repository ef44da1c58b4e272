using SoulcraftArena.Effects;
using SoulcraftArena.Entities.Units;

namespace SoulcraftArena.Level
{
    /// <summary>
    /// Links an effect to the unit that cast it, and says whether it hides or reveals the enemy.
    /// </summary>
    public class TeamEffect
    {
        /// <summary>
        /// Die Einheit, welche diesen Effekt ausgelöst hat.
        /// </summary>
        public BaseUnit Caster
        {
            get; set;
        }

        /// <summary>
        /// Der Effekt.
        /// </summary>
        public EditorEffect Effect
        {
            get; set;
        }
        /// <summary>
        /// Mit diesem kann ich den Enemy als verborgen / entborgen markieren.
        /// </summary>
        public VisibilityType VisibilityType
        {
            get; set;
        }
    }
}
