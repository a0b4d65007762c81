/*
 * Holds the state of one cell on a triangle board: its position indexes, whether it holds a mine,
 * its neighbour-mine count, whether it is revealed or flagged, and the Polygon drawn for it.
 */
using System.Windows.Shapes;

namespace SweepTheWpf
{
    class Triangle
    {
        public int HorizontalIndex { get; private set; }

        public int VerticalIndex { get; private set; }

        public int SplitIndex { get; private set; }

        public bool ContainsMine { get; private set; }

        public int AdjacentMines { get; private set; }

        public bool Clicked { get; private set; }

        public bool Flagged { get; private set; }

        public Polygon Shape { get; private set; }

        /// <summary>
        /// Sets the position and mine state and clears the count and the revealed flag; Flagged and
        /// Shape keep their previous values.
        /// </summary>
        public void Initialize(int horizontalIndex, int verticalIndex, int splitIndex, bool containsMine)
        {
            this.HorizontalIndex = horizontalIndex;
            this.VerticalIndex = verticalIndex;
            this.SplitIndex = splitIndex;
            this.ContainsMine = containsMine;
            this.AdjacentMines = 0;
            this.Clicked = false;
        }

        public void AddMine()
        {
            this.ContainsMine = true;
        }

        public void Click()
        {
            this.Clicked = true;
        }

        public void Flag(bool flag)
        {
            this.Flagged = flag;
        }

        public void AddAdjacentMine()
        {
            this.AdjacentMines += 1;
        }

        /// <summary>
        /// Overwrites the count, whereas AddAdjacentMine adds one per call.
        /// </summary>
        public void AddAdjacentMines(int mines)
        {
            this.AdjacentMines = mines;
        }

        public void SetTriangle(Polygon tri)
        {
            this.Shape = tri;
        }
    }
}
