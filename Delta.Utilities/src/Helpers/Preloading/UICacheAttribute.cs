using System;

namespace Delta.Utilities.Helpers.Preloading
{
	/// <summary>Marks a UI element type whose screens are created once while preloading and then cached.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class UICacheAttribute : Attribute
	{
		/// <summary>True if the type (or a base type) carries the marker.</summary>
		public static bool IsUICacheType(Type type)
		{
			return type.IsDefined(typeof(UICacheAttribute), true);
		}
	}
}
