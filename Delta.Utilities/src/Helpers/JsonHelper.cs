using System.Text.Json;

namespace Delta.Utilities.Helpers
{
	/// <summary>JSON helper; the target classes hold public fields named like the JSON keys.</summary>
	public static class JsonHelper
	{
		private static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			IncludeFields = true,
			PropertyNameCaseInsensitive = true,
		};

		public static T Deserialize<T>(string json)
		{
			return JsonSerializer.Deserialize<T>(json, options);
		}
	}
}
