// Stand-in for the Delta engine's Timer: the game only names it in a using alias, so it has no members.
namespace Delta.Engine
{
	public class Timer
	{
	}
}
