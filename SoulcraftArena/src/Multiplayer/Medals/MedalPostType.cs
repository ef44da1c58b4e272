/*
 * Kinds of medal post. Default is zero and Undefined is 4.
 */
namespace SoulcraftArena.Multiplayer.Medals
{
    public enum MedalPostType
    {
        Default,
        LateEntrance,
        Leaver,
        NotLeavingEnough,
        Undefined,
    }
} 
