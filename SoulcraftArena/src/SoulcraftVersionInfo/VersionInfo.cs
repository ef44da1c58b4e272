/*
 * Build platforms from Undefined at 0 to Last at 7, plus an interface exposing a single IsAdFree
 * flag.
 */
namespace SoulcraftVersionInfo
{
    public enum Platform
    {
        Undefined,
        Windows,
        Android,
        AndroidTHD,
        Metro,
        iOS,
        WP8,
        Last
    }

    public interface IAdFree
    {
        bool IsAdFree { get; }
    }
}
