// Stand-in for the Delta engine's Android entry point: the game's launcher derives from it and starts its main method.
namespace Delta.Platforms.MonoDroid
{
	public abstract class MonoDroidMainStarter
	{
		/// <summary>Runs the game's main routine.</summary>
		public abstract void StartMainMethod();
	}
}
