// Stand-in for the Delta engine's platform setting enums: there is no graphics device to apply them to.
namespace Delta.Engine
{
	public enum PlatformDepthBuffer
	{
		Off,
	}

	public enum PlatformAntiAliasing
	{
		Off,
	}
}
