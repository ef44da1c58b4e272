/*
 * Holds one parameter slot per projectile value type, indexed by the enum's integer value, and
 * resolves each slot to a number through ParameterValue.GetValue. Because the owning component's
 * properties are passed in, a slot can depend on the component. Clone copies every slot into a
 * fresh instance.
 */
using System;
using Android.Runtime;
using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;
using SoulcraftArena.Components;

namespace SoulcraftArena.Entities.Projectiles
{
	[Preserve(AllMembers = true)]
	public class ProjectileProperties : ICloneable<ProjectileProperties>
	{
		#region Properties

		public ParameterValue[] Values { get; protected set; }

		#endregion

		#region Constructors

		public ProjectileProperties()
		{
			// The array length equals the number of enum names, so indexing by (int)type assumes
			// the enum values run from 0 to n-1 with no gaps.
			Values = new ParameterValue[Enum.GetNames(typeof (ProjectileValueType)).Length];
			for (int i = 0; i < Values.Length; i++)
			{
				Values[i] = new ParameterValue();
			}
		}

		#endregion

		#region Methods

		public void SetValue(ProjectileValueType projectileValueType, ParameterValue value)
		{
			Values[(int)projectileValueType] = value;
		}

		public void SetValue(ProjectileValueType projectileValueType, float value)
		{
			// This mutates the slot object in place, so any caller holding the same ParameterValue
			// reference (for example one stored by the other overload) sees the new number.
			Values[(int)projectileValueType].Name = "";
			Values[(int)projectileValueType].Value = value;
		}

		public float GetValue(ProjectileValueType projectileValueType, ComponentProperties componentProperties)
		{
			switch (projectileValueType)
			{
				// Each case passes its own third argument to ParameterValue.GetValue: 3 for
				// Duration, 1 for HitDuration, 0.5 for HitRadius, 10 for Speed and 2 for
				// FlyHeight, and 0 for Distance and any other type.
				case ProjectileValueType.Duration:
					return ParameterValue.GetValue(Values[(int)projectileValueType], componentProperties, 3.0f);
				case ProjectileValueType.HitDuration:
					return ParameterValue.GetValue(Values[(int)projectileValueType], componentProperties, 1.0f);
				case ProjectileValueType.HitRadius:
					return ParameterValue.GetValue(Values[(int)projectileValueType], componentProperties, 0.5f);
				case ProjectileValueType.Speed:
					return ParameterValue.GetValue(Values[(int)projectileValueType], componentProperties, 10.0f);
				case ProjectileValueType.FlyHeight:
					return ParameterValue.GetValue(Values[(int)projectileValueType], componentProperties, 2.0f);
				case ProjectileValueType.Distance:
					// Distance is further scaled by the component's $MarginFactor parameter, with
					// 1.0 passed alongside; for example, a resolved 8 with a factor of 1.25 gives
					// 10.
					return ParameterValue.GetValue(Values[(int)projectileValueType], componentProperties, 0.0f)
						   *componentProperties.GetParameterValue("$MarginFactor", 1.0f);
				default:
					return ParameterValue.GetValue(Values[(int)projectileValueType], componentProperties, 0.0f);
			}
		}

		#region Clone

		public ProjectileProperties Clone()
		{
			ProjectileProperties clone = new ProjectileProperties();

			for (int i = 0; i < Values.Length; i++)
			{
				// Each slot is replaced by its own Clone() result rather than assigned by
				// reference, so a later SetValue(type, float) on one instance does not reach the
				// other.
				clone.Values[i] = (Values[i].Clone() as ParameterValue);
			}
			return clone;
		}

		#endregion

		#endregion
	}
}
