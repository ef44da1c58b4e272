using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Delta.Utilities.Datatypes
{
	/// <summary>
	/// A curve of values over time (0 to 1), given by points sorted by time. A graph that was not loaded
	/// (made by CreateInvalid, or read from an empty text) has InvalidLoad set, so users fall back to defaults.
	/// </summary>
	public class Graph
	{
		#region Constants
		/// <summary>Text prefix that keeps InvalidLoad through ToString and FromString.</summary>
		private const string InvalidPrefix = "Invalid";
		#endregion

		#region Fields
		private readonly List<KeyValuePair<float, float>> points = new List<KeyValuePair<float, float>>();
		#endregion

		#region Properties
		/// <summary>True if the graph holds no loaded data.</summary>
		public bool InvalidLoad { get; private set; }
		#endregion

		#region Constructors
		public Graph()
		{
		}

		/// <summary>A line from startValue at time 0 to endValue at time 1.</summary>
		public Graph(float startValue, float endValue)
		{
			Add(0, startValue);
			Add(1, endValue);
		}
		#endregion

		#region Methods
		public static Graph CreateInvalid()
		{
			return new Graph { InvalidLoad = true };
		}

		/// <summary>Adds a point, keeping the points sorted by time; a point at an existing time replaces it.</summary>
		public void Add(float time, float value)
		{
			int index = 0;
			while (index < points.Count && points[index].Key < time)
			{
				index++;
			}
			if (index < points.Count && points[index].Key == time)
			{
				points[index] = new KeyValuePair<float, float>(time, value);
			}
			else
			{
				points.Insert(index, new KeyValuePair<float, float>(time, value));
			}
		}

		/// <summary>"time value" pairs separated by ';', prefixed with "Invalid" for an invalid graph.</summary>
		public override string ToString()
		{
			StringBuilder text = new StringBuilder(InvalidLoad ? InvalidPrefix : "");
			foreach (KeyValuePair<float, float> point in points)
			{
				if (text.Length > 0)
				{
					text.Append(';');
				}
				text.Append(point.Key.ToString("R", CultureInfo.InvariantCulture) + " " +
					point.Value.ToString("R", CultureInfo.InvariantCulture));
			}
			return text.ToString();
		}

		/// <summary>Reads what ToString writes; an empty text gives an invalid graph without points.</summary>
		public static Graph FromString(string text)
		{
			if (string.IsNullOrWhiteSpace(text))
			{
				return CreateInvalid();
			}
			Graph graph = new Graph();
			foreach (string part in text.Split(';'))
			{
				if (part.Trim() == InvalidPrefix)
				{
					graph.InvalidLoad = true;
					continue;
				}
				string[] pair = part.Trim().Split(' ');
				graph.Add(float.Parse(pair[0], CultureInfo.InvariantCulture), float.Parse(pair[pair.Length - 1], CultureInfo.InvariantCulture));
			}
			return graph;
		}
		#endregion
	}
}
