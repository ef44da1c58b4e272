namespace SoulcraftArena.Controller
{
	/// <summary>
	/// Movement input of a unit: the angle it wants to face and its speed factor (0 = stand and aim,
	/// 1 = full speed). Compared by value; Zero means no input.
	/// </summary>
	public class ControllerData
	{
		#region Constants
		public static readonly ControllerData Zero = new ControllerData(0f, 0f);
		#endregion

		#region Properties
		public float WantedAngle { get; private set; }

		public float SpeedFactor { get; private set; }
		#endregion

		#region Constructor
		public ControllerData(float setWantedAngle, float setSpeedFactor)
		{
			WantedAngle = setWantedAngle;
			SpeedFactor = setSpeedFactor;
		}
		#endregion

		#region Equality
		public static bool operator ==(ControllerData value1, ControllerData value2)
		{
			if ((object)value1 == null || (object)value2 == null)
			{
				return (object)value1 == (object)value2;
			}
			return value1.WantedAngle == value2.WantedAngle && value1.SpeedFactor == value2.SpeedFactor;
		}

		public static bool operator !=(ControllerData value1, ControllerData value2)
		{
			return !(value1 == value2);
		}

		public override bool Equals(object obj)
		{
			return this == obj as ControllerData;
		}

		public override int GetHashCode()
		{
			return WantedAngle.GetHashCode() ^ SpeedFactor.GetHashCode();
		}
		#endregion
	}
}
