/*
 * Lays tiles out a page at a time in a child Grid and keeps one tile selected, with paging and
 * stick or pointer input moving that selection. Fill rebuilds the tile list and shows the page
 * that holds the requested tile. SetGridPage and ForceGridPageUpdate place that page's slice of
 * the list into the grid and wire each tile's Released and DoubleClicked events back to this card.
 * ChangeSelection and SelectElement move the selection and switch page when the target lies on
 * another one. OnSelectedTileChanged is where all of these meet: it swaps the Active flag and
 * raises SelectedElementChanged. AssignReferences must run first, since every method needs the
 * grid.
 */
using SoulcraftArena.Player;
using SoulcraftArena.UI.Controls;
using SoulcraftArena.UI.Tiles;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.LayoutProperties;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Preloading;
using Delta.Utilities.Xml;
using System.Collections.Generic;
using System.ComponentModel;
using System;
namespace SoulcraftArena.UI.Cards
{
	[UICache]
	public class GridCard : Panel
	{
		#region Constants and Members
		private const string SelectionSoundNameProperty = "SelectionSoundName";
		public const float DirectionThreshold = 0.4f;

		public ControlEvent SelectedElementChanged;
		public ControlEvent ElementDoubleClicked;

		private int rowCount;
		private int columnCount;
		private Grid grid;
		private List<BaseElement> tiles;
		private bool isBetaTileEnabled;

		#endregion

		#region Properties

		[Browsable(true), DisplayName("Selection Sound"), Description("Sound to play when the grid selection changes.")]
		public string SelectionSoundName { get; set; }

		[Browsable(false)]
		public int PageCount
		{
			get
			{
				if (grid != null && tiles != null)
				{
					// Integer ceiling of tiles over tiles per page: 10 tiles on a 2x3 grid gives 9
					// / 6 + 1 = 2 pages; an empty list gives 1, because -1 / 6 truncates to 0.
					return (tiles.Count - 1) / (grid.RowCount * grid.ColumnCount) + 1;
				}

				return 0;
			}
		}

		[Browsable(false)]
		public int ActivePage { get; private set; }

		public BaseElement SelectedElement { get; private set; }

		[Browsable(false)]
		public int RowCount
		{
			// Reads the live grid once AssignReferences has found it, and the cached field before
			// that.
			get
			{
				if (grid != null)
				{
					return grid.RowCount;
				}
				else
				{
					return rowCount;
				}
			}
			set
			{
				// The value is also cached in the field so it can be read back while no grid
				// exists yet.
				if (grid != null)
				{
					grid.RowCount = value;
				}
				rowCount = value;
			}
		}

		[Browsable(false)]
		public int ColumnCount
		{
			get
			{
				if (grid != null)
				{
					return grid.ColumnCount;
				}
				else
				{
					return columnCount;
				}
			}
			set
			{
				if (grid != null)
				{
					grid.ColumnCount = value;
				}
				columnCount = value;
			}
		}

		#endregion

		#region Constructors

		public GridCard()
		  : this(false)
		{
		}

		public GridCard(bool constructFromContent)
		  : base(constructFromContent)
		{
			SelectionSoundName = "";

			contentName = "GridCardNew";

			grid = null;
			ActivePage = 0;
		}

		#endregion

		#region Public Methods

		public void Fill(FillDelegate fillDelegate)
		{
			Fill(false, null, fillDelegate);
		}

		/// <summary>
		/// Needs the grid from AssignReferences; without it the call does nothing and the old tiles
		/// stay.
		/// </summary>
		public void Fill(bool enableBetaTile, BaseElement selectedTile, FillDelegate fillDelegate)
		{
			if (grid == null)
			{
				return;
			}

			if (tiles == null)
			{
				tiles = new List<BaseElement>();
			}

			grid.RemoveAll();
			tiles.Clear();

			// Resetting to 0 stops the page == ActivePage guard in SetGridPage from skipping the
			// redraw when page 1 is requested again.
			ActivePage = 0;
			isBetaTileEnabled = enableBetaTile;

			// The beta tile is added before the delegate runs, so it always takes index 0 on the
			// first page.
			if (isBetaTileEnabled)
			{
				BetaInfoTile betaInfoTile = Program.RootScene.GetUIInstance<BetaInfoTile>();
				betaInfoTile.Active = false;
				tiles.Add(betaInfoTile);
			}

			if (fillDelegate != null)
			{
				fillDelegate(tiles);
			}

			int pageToSet = 1;
			if (selectedTile != null)
			{
				// A page of 0 means the tile is not in the list, so the view falls back to page 1.
				int selectedTilePage = GetSelectedElementPage(selectedTile);
				if (selectedTilePage != 0)
				{
					pageToSet = selectedTilePage;
				}
			}

			SetGridPage(pageToSet, selectedTile);
		}

		public void SetGridPage(int page)
		{
			SetGridPage(page, null);
		}

		private void SetGridPage(int page, BaseElement selectedElement)
		{
			// Out-of-range pages and the page already shown are ignored, so repeated paging at
			// either end has no effect.
			if (grid == null || tiles == null || tiles.Count == 0 || page < 1 || page > PageCount || page == ActivePage)
			{
				return;
			}

			ForceGridPageUpdate(page, selectedElement);
		}

		/// <summary>
		/// Public and unguarded: the caller must pass a page from 1 to PageCount, and the grid and
		/// tiles must already exist.
		/// </summary>
		public void ForceGridPageUpdate(int page, BaseElement selectedElement)
		{
			int tilesPerPage = grid.RowCount * grid.ColumnCount;
			int stopIndex = 0;

			// ActivePage is 0 only just after construction or Fill, when the grid is already
			// empty.
			if (ActivePage > 0)
			{
				grid.RemoveAll();
			}

			ActivePage = page;
			// Page 2 on a 2x3 grid with 10 tiles: start 6, stop min(12, 10) = 10, so the page
			// shows 4 tiles.
			int startIndex = tilesPerPage * (ActivePage - 1);
			stopIndex = Math.Min(startIndex + tilesPerPage, tiles.Count);

			for (int i = startIndex; i < stopIndex; i++)
			{
				BaseControl control = tiles[i] as BaseControl;
				if (control != null)
				{
					// With no requested selection, the first selectable control on the page
					// becomes selected.
					if (selectedElement == null && control.Selectable)
					{
						selectedElement = control;
					}

					// Handlers are cleared before Released and DoubleClicked are hooked to this
					// card. Each tile is made inactive so that only the selection step below turns
					// one on.
					control.RemoveAllEventHandlers();
					control.HorizontalAlignment = HorizontalAlignmentType.Center;
					control.VerticalAlignment = VerticalAlignmentType.Center;
					control.Active = false;
					control.Released += OnSelectedTileChanged;
					control.DoubleClicked += OnElementDoubleClicked;

					grid.AddContent(control);
				}
			}

			if (selectedElement != null)
			{
				BaseControl selectedControl = selectedElement as BaseControl;
				if (selectedControl != null)
				{
					OnSelectedTileChanged(selectedControl);
				}
			}
		}

		public void SelectElement(BaseElement element)
		{
			int elementPage = GetSelectedElementPage(element);

			if (elementPage > 0)
			{
				if (elementPage != ActivePage)
				{
					SetGridPage(elementPage, element);
				}
				else
				{
					OnSelectedTileChanged(element as BaseControl);
				}
			}
		}

		/// <summary>
		/// Gives the 1-based page of the element, or 0 when it is absent. Index 7 with 6 tiles per
		/// page gives 7 / 6 + 1 = 2.
		/// </summary>
		private int GetSelectedElementPage(BaseElement element)
		{
			int elementPage = 0;
			for (int i = 0; i < tiles.Count; i++)
			{
				if (tiles[i] == element)
				{
					elementPage = i / (grid.RowCount * grid.ColumnCount) + 1;

					return elementPage;
				}
			}

			return elementPage;
		}

		public bool AtTopRow
		{
			get
			{
				int firstIndex;
				int lastIndex;
				int elementIndex = GetSelectedIndex(out firstIndex, out lastIndex);

				// True when there is no tile one row above on this page. With 3 columns and page
				// start 6, index 8 gives 2 < 3, which is true.
				if ((elementIndex - firstIndex) < grid.ColumnCount)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		/// <summary>
		/// start is inclusive and end exclusive, both absolute indexes into tiles for the active
		/// page. It returns 0 when SelectedElement is not on that page.
		/// </summary>
		private int GetSelectedIndex(out int start, out int end)
		{
			int tilesPerPage = grid.RowCount * grid.ColumnCount;

			start = (tilesPerPage * (ActivePage - 1));
			end = Math.Min(start + tilesPerPage, tiles.Count);

			int elementIndex = 0;
			for (int i = start; i < end; i++)
			{
				if (tiles[i] == SelectedElement)
				{
					elementIndex = i;
					break;
				}
			}
			return elementIndex;
		}

		public bool AtBottomRow
		{
			get
			{
				int lastIndex;
				int firstIndex;
				int elementIndex = GetSelectedIndex(out firstIndex, out lastIndex);

				// True when the page has no tile a full row below: elementIndex + ColumnCount
				// reaches the exclusive end index.
				if ((lastIndex - elementIndex) < grid.ColumnCount)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		public BaseElement ChangeSelection(Point direction)
		{
			int lastIndex;
			int firstIndex;
			int elementIndex = GetSelectedIndex(out firstIndex, out lastIndex);

			BaseElement selectedElement = null;

			if (elementIndex > -1)
			{
				int newIndex = elementIndex;

				// Stick input under DirectionThreshold on an axis is ignored. Horizontal moves one
				// tile and vertical moves one row of ColumnCount tiles, with positive Y going up.
				if (direction.X > DirectionThreshold)
				{
					newIndex += 1;
				}
				else if (direction.X < -DirectionThreshold)
				{
					newIndex -= 1;
				}

				if (direction.Y > DirectionThreshold)
				{
					newIndex -= grid.ColumnCount;
				}
				else if (direction.Y < -DirectionThreshold)
				{
					newIndex += grid.ColumnCount;
				}

				// Clamping is against the whole list, not the page, so a move can leave the page.
				// With 3 columns and page 1 holding indices 0 to 5, moving down from 4 gives 7.
				newIndex = MathHelper.Clamp(newIndex, 0, tiles.Count - 1);

				selectedElement = tiles[newIndex];

				// Index 7 lies outside [0, 6), so the next page opens with tiles[7] selected. When
				// clamping keeps the index unchanged, the same tile is simply reselected.
				if (newIndex != elementIndex && (newIndex < firstIndex || newIndex >= lastIndex))
				{
					if (newIndex > elementIndex)
					{
						SetGridPage(ActivePage + 1, selectedElement);
					}
					else
					{
						SetGridPage(ActivePage - 1, selectedElement);
					}
				}
				else
				{
					OnSelectedTileChanged(selectedElement as BaseControl);
				}
			}

			return selectedElement;
		}

		#endregion

		#region Event Handler

		/// <summary>
		/// The previous selection is always deactivated. A null control leaves SelectedElement as
		/// it was but still raises the event with null.
		/// </summary>
		private void OnSelectedTileChanged(BaseControl control)
		{
			if (SelectedElement != null)
			{
				SelectedElement.Active = false;
			}

			if (control != null)
			{
				SelectedElement = control;
				UpdateSelectedElementIsActive();
			}

			if (SelectedElementChanged != null)
			{
				SelectedElementChanged(control);
			}
		}

		public void UpdateSelectedElementIsActive()
		{
			if (SelectedElement == null)
			{
				return;
			}

			// The selected tile shows as active only while the active page's ParentPage has no
			// activeButtonSelection. It can be called again to re-evaluate this.
			SelectedElement.Active = (Program.RootScene.GetActivePage().ParentPage.activeButtonSelection == null);
		}

		private void OnElementDoubleClicked(BaseControl control)
		{
			if (ElementDoubleClicked != null)
			{
				ElementDoubleClicked(control);
			}
		}
		#endregion

		#region Overrides

		public override void AssignReferences()
		{
			base.AssignReferences();

			// Until this runs, grid is null, so Fill and SetGridPage return early and RowCount and
			// ColumnCount use the cached fields.
			grid = GetChild<Grid>("Grid");
		}

		public override void GetPreloadData(BasePreloadData data)
		{
			base.GetPreloadData(data);

			// Registers the selection sound for preloading.
			data.AddSound(SelectionSoundName);
		}

		public override void LoadFromXml(XmlNode node, XmlInfo info)
		{
			base.LoadFromXml(node, info);

			// Pairs with SaveToXml through the same attribute name, so the sound name survives a
			// round trip.
			SelectionSoundName = node.GetAttribute(SelectionSoundNameProperty);
		}

		public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
		{
			XmlNode node = base.SaveToXml(parentNode, info);

			node.AddAttribute(SelectionSoundNameProperty, SelectionSoundName);

			return node;
		}

		#endregion
	}
}
