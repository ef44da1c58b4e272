// Stand-in for the Delta engine's RunDelegate: the code run for a frame (tick, draw or a render pass).
namespace Delta.Engine.Dynamic
{
	public delegate void RunDelegate();
}
