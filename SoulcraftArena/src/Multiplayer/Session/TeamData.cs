/*
 * Stores one value of T per UnitTeam in an array sized by the enum's member count and indexed by
 * each member's integer value.
 */
using SoulcraftArena.Entities.Units;
using Delta.Utilities.Helpers;

namespace SoulcraftArena.Multiplayer.Session
{
	public class TeamData<T>
	{
		private T[] teamData;
		
		public TeamData()
		{
			teamData = new T[EnumHelper.GetCount<UnitTeam>()];
		}
		
		public T this[UnitTeam team]
		{
			get
			{
				return teamData[(int)team];
			}
			
			set
			{
				teamData[(int)team] = value;
			}
		}
	}
}
