/*
 * Empty abstract base for the endpoints a distributor maps units to.
 */
namespace SoulcraftArena.Level.Distribution
{
    public abstract class BaseDistributionUnit
    {
    }
}
