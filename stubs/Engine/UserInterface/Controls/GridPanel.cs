// Stand-in for the Delta engine's UI grid panel: lays its children out in rows and columns, page by page; no renderer.
using Delta.UserInterface.Base;
using Delta.Utilities.Datatypes;

namespace Delta.UserInterface.Controls
{
	public class GridPanel : Panel
	{
		public GridPanel() : this(false)
		{
		}

		public GridPanel(bool constructFromContent) : base(constructFromContent)
		{
			RowCount = 1;
			ColumnCount = 1;
		}

		public int RowCount { get; set; }
		public int ColumnCount { get; set; }

		public void AddContent(BaseControl content)
		{
			Add(content);
		}

		/// <summary>
		/// The n-th child takes cell n, filling rows left to right; the cells repeat after a full
		/// grid.
		/// </summary>
		protected override Rectangle GetChildArea(BaseElement child)
		{
			Rectangle area = DrawArea;
			int columns = ColumnCount > 0 ? ColumnCount : 1;
			int rows = RowCount > 0 ? RowCount : 1;
			int index = GetChildren<BaseElement>().IndexOf(child) % (columns * rows);
			float width = area.Width / columns;
			float height = area.Height / rows;
			return new Rectangle(area.Left + index % columns * width, area.Top + index / columns * height, width,
				height);
		}
	}
}
