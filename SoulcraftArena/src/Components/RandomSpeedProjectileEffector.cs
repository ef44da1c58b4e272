using System.Collections.Generic;
using SoulcraftArena.Entities.Projectiles;
using Delta.Utilities.Helpers;

namespace SoulcraftArena.Components
{
	/// <summary>
	/// Represents a component that randomizes the speed of projectiles
	/// </summary>
	public class RandomSpeedProjectileEffector : BaseProjectileEffector
	{
		#region Methods

		/// <summary>
		/// Changes velocity of set projectiles
		/// </summary>
		/// <param name="projectiles">The list to operate on</param>
		/// <returns>The same list</returns>
		public override IList<BaseProjectile> Effect(IList<BaseProjectile> projectiles)
		{
			foreach (BaseProjectile projectile in projectiles)
			{
				// Speed is scaled by a random factor from RandomHelper, each projectile
				// independently. Example: speed 10 with factor 0.5 gives 5.
				projectile.ProjectileProperties.SetValue(ProjectileValueType.Speed, projectile.ProjectileProperties.GetValue(ProjectileValueType.Speed, ComponentProperties) * RandomHelper.RandomFloat());
			}
			// The same list is returned, with its projectiles changed in place.
			return projectiles;
		}

		#endregion
	}
}
