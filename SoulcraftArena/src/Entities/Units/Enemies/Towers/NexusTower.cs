using Android.Runtime;
using Delta.Utilities.Datatypes;

namespace SoulcraftArena.Entities.Units.Enemies.Towers
{
	/// <summary>
	/// Nexus towers are available to both players.
	/// When a nexus tower is destroyed, that player lose the game.
	/// </summary>
	[Preserve(AllMembers = true)]
	public class NexusTower : Tower
	{
		public NexusTower()
			: this(Vector.Zero, Vector.Zero)
		{
		}



		public NexusTower(Vector setPosition)
			: this(setPosition, Vector.Zero)
		{
		}



		public NexusTower(Vector setPosition, Vector setOrientation)
			: base("AngelTower", setPosition, setOrientation)
		{
			// Overwrite physic object radius
			PhysicObjectRadius = StatProperties.GetStat(StatType.PhysicsRadius);
		}
    }
}
