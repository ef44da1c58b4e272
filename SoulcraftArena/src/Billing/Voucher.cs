using Delta.Utilities.Helpers.Threading;

namespace SoulcraftArena.Billing
{
}
