// Stand-in for the Delta engine's rendering enums: layers and billboard modes, values 0 to count-1.
namespace Delta.Rendering.Enums
{
	public enum RenderLayer
	{
		Undefined,
		Lowest,
		Background,
		Position1,
		Position2,
		Game,
		AfterEffects,
		SeeThroughOverlay2D,
		ThirdLayer,
		Layer8,
		UI,
		Text,
		NoticeMessageLayer,
	}

	public enum BillboardMode
	{
		None,
		Billboard,
		ReversedZAxis,
	}
}
