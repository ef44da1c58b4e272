/*
 * Difficulty levels. Tutorial comes last with value 5, after Insane.
 */
namespace SoulcraftArena.Level
{
    public enum DifficultyType
    {
        Easy,
        Medium,
        Hard,
        VeryHard,
        Insane,
        Tutorial
    }
}
