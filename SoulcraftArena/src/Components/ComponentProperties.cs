/*
 * Holds the values a skill action passes to its components in fixed arrays, one per enum category,
 * each slot addressed by casting the enum value to an index, plus a name-keyed parameter
 * dictionary. Callers fill slots with the Set methods and components read them with the Get
 * methods. Clone gives a copy its own arrays and dictionary, so later sets on either one stay
 * apart.
 */
using System;
using System.Collections.Generic;
using Delta.Utilities.Datatypes;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Skills;

namespace SoulcraftArena.Components
{
	/// <summary>
	/// The values a skill action hands to its components: units, vectors, the skill, flags, values,
	/// multipliers (1 until set) and the skill's named parameters ("$Name" in parameter values).
	/// </summary>
	public class ComponentProperties
	{
		#region Fields
		/// <summary>
		/// Each array has one slot per enum name, so an enum value is a valid index only if the
		/// values run 0, 1, 2 and so on without gaps. For example, three names give indices 0 to 2,
		/// and any other value throws IndexOutOfRangeException on get or set.
		/// </summary>
		private BaseUnit[] units = new BaseUnit[Enum.GetNames(typeof(ComponentUnitType)).Length];
		private Vector[] vectors = new Vector[Enum.GetNames(typeof(ComponentVectorType)).Length];
		private ActiveSkill[] skills = new ActiveSkill[Enum.GetNames(typeof(ComponentSkillType)).Length];
		private bool[] booleans = new bool[Enum.GetNames(typeof(ComponentBooleanType)).Length];
		private float[] values = new float[Enum.GetNames(typeof(ComponentValueType)).Length];
		private float[] multipliers = new float[Enum.GetNames(typeof(ComponentMultiplierType)).Length];
		private Dictionary<string, BaseParameter> parameters = new Dictionary<string, BaseParameter>();
		#endregion

		#region Constructor
		public ComponentProperties()
		{
			// Multipliers start at 1 so an unset multiplier leaves a value unchanged:
			// GetMultiplier(5, type) gives 5 * 1 = 5 until SetMultiplier changes that slot.
			for (int i = 0; i < multipliers.Length; i++)
			{
				multipliers[i] = 1f;
			}
		}
		#endregion

		#region Get/Set
		public BaseUnit GetUnit(ComponentUnitType type)
		{
			return units[(int)type];
		}

		public void SetUnit(ComponentUnitType type, BaseUnit unit)
		{
			units[(int)type] = unit;
		}

		public Vector GetVector(ComponentVectorType type)
		{
			return vectors[(int)type];
		}

		public void SetVector(ComponentVectorType type, Vector vector)
		{
			vectors[(int)type] = vector;
		}

		public ActiveSkill GetSkill(ComponentSkillType type)
		{
			return skills[(int)type];
		}

		public void SetSkill(ComponentSkillType type, ActiveSkill skill)
		{
			skills[(int)type] = skill;
		}

		public bool GetBoolean(ComponentBooleanType type)
		{
			return booleans[(int)type];
		}

		public void SetBoolean(ComponentBooleanType type, bool value)
		{
			booleans[(int)type] = value;
		}

		public float GetValue(ComponentValueType type)
		{
			return values[(int)type];
		}

		public void SetValue(ComponentValueType type, float value)
		{
			values[(int)type] = value;
		}

		public float GetMultiplier(ComponentMultiplierType type)
		{
			return multipliers[(int)type];
		}

		/// <summary>The value scaled by the multiplier of this type.</summary>
		public float GetMultiplier(float value, ComponentMultiplierType type)
		{
			return value * multipliers[(int)type];
		}

		public void SetMultiplier(ComponentMultiplierType type, float multiplier)
		{
			multipliers[(int)type] = multiplier;
		}
		#endregion

		#region Parameters
		public void SetParameter(BaseParameter parameter)
		{
			// Keyed by the parameter's name, so a later parameter with the same name replaces the
			// earlier one.
			parameters[parameter.Name] = parameter;
		}

		public float GetParameterValue(string name, float defaultValue)
		{
			// The as-cast treats a parameter of another class as missing; for example, a
			// ParameterInteger of that name yields defaultValue here.
			ParameterValue parameter = GetParameter(name) as ParameterValue;
			return parameter != null ? parameter.Value : defaultValue;
		}

		public int GetParameterInteger(string name, int defaultValue)
		{
			ParameterInteger parameter = GetParameter(name) as ParameterInteger;
			return parameter != null ? parameter.Value : defaultValue;
		}

		public bool GetParameterBoolean(string name, bool defaultValue)
		{
			ParameterBoolean parameter = GetParameter(name) as ParameterBoolean;
			return parameter != null ? parameter.Value : defaultValue;
		}

		public string GetParameterString(string name, string defaultValue)
		{
			ParameterString parameter = GetParameter(name) as ParameterString;
			return parameter != null ? parameter.Value : defaultValue;
		}

		private BaseParameter GetParameter(string name)
		{
			BaseParameter parameter;
			// TryGetValue leaves parameter null for an unknown name, which each typed getter turns
			// into its default.
			parameters.TryGetValue(name, out parameter);
			return parameter;
		}
		#endregion

		#region Clone
		/// <summary>A copy whose values can change without touching this one (parameters are shared).</summary>
		public ComponentProperties Clone()
		{
			// MemberwiseClone copies only the array and dictionary references, so each is replaced
			// below; otherwise SetValue on the clone would also change this instance.
			ComponentProperties clone = (ComponentProperties)MemberwiseClone();
			clone.units = (BaseUnit[])units.Clone();
			clone.vectors = (Vector[])vectors.Clone();
			clone.skills = (ActiveSkill[])skills.Clone();
			clone.booleans = (bool[])booleans.Clone();
			clone.values = (float[])values.Clone();
			clone.multipliers = (float[])multipliers.Clone();
			// A new dictionary lets SetParameter on the clone add or replace names without
			// affecting this instance.
			clone.parameters = new Dictionary<string, BaseParameter>(parameters);
			return clone;
		}
		#endregion
	}
}
