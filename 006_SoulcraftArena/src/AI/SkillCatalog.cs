using SoulcraftArena.Serialization.EntityModifiers;
using SoulcraftArena.Engine.Log;
using SoulcraftArena.Engine.Log.Sinks;
using Delta.Utilities.Datatypes;
using SoulcraftArena.AI;

namespace SoulcraftArena.AI
{
}
