// Stand-in for the Delta engine's UI layout enums; the second spellings are aliases used by callers.
namespace Delta.UserInterface.LayoutProperties
{
	public enum HorizontalAlignmentType
	{
		Left,
		Center,
		Right,
		Stretch,
		Centered = Center,
		Stretched = Stretch,
	}

	public enum VerticalAlignmentType
	{
		Top,
		Center,
		Bottom,
		Stretch,
		Centered = Center,
		Stretched = Stretch,
	}

	public enum ScaleOrientationType
	{
		Relative,
		Centered,
		FontSize,
		Max,
		Height,
	}

	public enum OrientationType
	{
		Horizontal,
		Vertical,
	}
}
