/*
 * Holds the state of one square board cell: grid indices, mine status, neighbouring-mine count,
 * click and flag state, and its Rectangle. Setters are private, so SquareGame changes a cell only
 * through these methods and finds the cell for a clicked shape by comparing Shape.
 */
using System.Windows.Shapes;

namespace SweepTheWpf
{
	class Square
	{
		public int HorizontalIndex { get; private set; }
		public int VerticalIndex { get; private set; }
		public bool ContainsMine { get; private set; }
		public int AdjacentMines { get; private set; }
		public bool Clicked { get; private set; }
		public bool Flagged { get; private set; }
		public Rectangle Shape { get; private set; }

		/// <summary>
		/// ContainsMine comes from the caller; LoadBoard always passes false and lets AddMines set
		/// mines later.
		/// </summary>
		public void Initialize(int horizontalIndex, int verticalIndex, bool containsMine)
		{
			HorizontalIndex = horizontalIndex;
			VerticalIndex = verticalIndex;
			ContainsMine = containsMine;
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

		public void AddAdjacentMines(int mines)
		{
			AdjacentMines = mines;
		}

		public void SetSquare(Rectangle rect)
		{
			Shape = rect;
		}
	}
}
