/*
 * Holds the state of one hexagonal board cell: its grid indices, mine status, neighbouring-mine
 * count, click and flag state, and the Polygon drawn for it. Every setter is private, so state
 * changes only through the methods below.
 */
using System.Windows.Shapes;

namespace SweepTheWpf
{
	class Hexagon
	{
		public int HorizontalIndex { get; private set; }
		public int VerticalIndex { get; private set; }
		public bool ContainsMine { get; private set; }
		public int AdjacentMines { get; private set; }
		public bool Clicked { get; private set; }
		public bool Flagged { get; private set; }
		public Polygon Shape { get; private set; }

		public void Initialize(int horizontalIndex, int verticalIndex)
		{
			HorizontalIndex = horizontalIndex;
			VerticalIndex = verticalIndex;
			AdjacentMines = 0;
			Clicked = false;
		}

		public void AddMine()
		{
			ContainsMine = true;
		}

		public void Click()
		{
			Clicked = true;
		}

		public void Flag(bool flag)
		{
			Flagged = flag;
		}

		public void AddAdjacentMine()
		{
			AdjacentMines++;
		}

		/// <summary>
		/// Replaces the count outright, unlike AddAdjacentMine, which adds one per call.
		/// </summary>
		public void AddAdjacentMines(int mines)
		{
			AdjacentMines = mines;
		}

		public void SetHexagon(Polygon Hexagon)
		{
			Shape = Hexagon;
		}
	}	
}
