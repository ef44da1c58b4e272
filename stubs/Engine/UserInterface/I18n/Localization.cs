// Stand-in for the Delta engine's localization: texts come from the language the game registers.
namespace Delta.UserInterface.I18n
{
	public interface ILocalization
	{
		string GetText(string identifier, params string[] args);
	}

	public static class Localization
	{
		public static ILocalization Instance { get; set; }

		/// <summary>
		/// The text for the key in the loaded language, or the key itself while none is loaded.
		/// </summary>
		public static string Get(string identifier, params string[] args)
		{
			return Instance != null ? Instance.GetText(identifier, args) : identifier;
		}
	}
}
