using SoulcraftArena.Engine.Log;
using Delta.Utilities.Helpers.Threading;

namespace SoulcraftArena.Billing
{
}
