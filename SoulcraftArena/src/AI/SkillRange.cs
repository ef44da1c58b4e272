/*
 * Defines three skill range categories: Short, Medium and Long.
 */
using Delta.Utilities.Datatypes;
using Delta.Rendering.Basics.Drawing;

namespace SoulcraftArena.AI
{
    public enum SkillRange
    {
        Short,
        Medium,
        Long
    }
}
