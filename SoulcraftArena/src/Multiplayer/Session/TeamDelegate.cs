/*
 * Callback delegate that takes one UnitTeam and returns nothing.
 */
using SoulcraftArena.Entities.Units;

namespace SoulcraftArena.Multiplayer.Session
{
    public delegate void TeamDelegate(UnitTeam team);
} 
