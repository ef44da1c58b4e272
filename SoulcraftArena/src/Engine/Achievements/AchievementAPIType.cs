/*
 * Distinguishes the four achievement back ends the game can target.
 */
namespace SoulcraftArena.Engine.Achievements
{
    public enum AchievementAPIType
    {
        Amazon,
        Google,
        Apple,
        SoulCraft
    }
}
