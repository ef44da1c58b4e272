using Delta.Utilities.Datatypes;
using SoulcraftArena.AI;

namespace SoulcraftArena.AI
{
}
