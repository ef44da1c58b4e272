using System;

namespace Delta.Utilities.Helpers
{
	/// <summary>Helper functions for enums.</summary>
	public static class EnumHelper
	{
		#region Methods
		/// <summary>Number of members of the enum type.</summary>
		public static int GetCount<T>() where T : struct, Enum
		{
			return Enum.GetValues(typeof(T)).Length;
		}

		/// <summary>Number of members of the enum type of the given value.</summary>
		public static int GetCount(Enum anyValueOfEnum)
		{
			return Enum.GetValues(anyValueOfEnum.GetType()).Length;
		}

		/// <summary>All members of the enum type in declaration order.</summary>
		public static T[] GetValues<T>() where T : struct, Enum
		{
			return (T[])Enum.GetValues(typeof(T));
		}

		/// <summary>Names of all members of the enum type.</summary>
		public static string[] GetNames(Type enumType)
		{
			return Enum.GetNames(enumType);
		}

		/// <summary>Parses a member name (case-insensitive) or number; an empty or unknown text gives the default member.</summary>
		public static T ToEnum<T>(string text) where T : struct, Enum
		{
			T result;
			if (string.IsNullOrEmpty(text) || !Enum.TryParse(text.Trim(), true, out result))
			{
				return default(T);
			}
			return result;
		}
		#endregion
	}
}
