/*
 * Runs a minesweeper game on a grid of triangles drawn on a WPF canvas. Initialize builds a flat
 * list of Triangle objects, scatters mines at random and counts each triangle's mined neighbours.
 * DrawBoard must then be called with the MainWindow to create and place one Polygon per triangle
 * and attach its mouse handlers. Left clicks reach UncoverSquare, which loses the game on a mine
 * or shows the count through AdjMines, spreading through ClearArea and ClearTriangle when the
 * count is zero. Right clicks reach MarkSquare, which toggles flags and updates the counter text.
 * Every triangle is located by a linear search of the list, using offset tables chosen by split
 * and row parity that are identical for counting and for clearing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace SweepTheWpf
{
    /// <summary>
    /// Defines the logic for the triangle minesweeper
    /// </summary>
    internal class TriangleGame
    {

        #region Variables -----------------------------------------------------

        /// <summary>
        /// Column count: LoadBoard, AddMines and DrawBoard each use columns 0 to _gameWidth - 1,
        /// and odd rows use _gameWidth - 1 to drop their last split-1 triangle.
        /// </summary>
        private int _gameWidth;
        /// <summary>
        /// Row count: the parity of each row decides which edge triangle is missing, how far the
        /// row is shifted when drawn and which neighbour table applies.
        /// </summary>
        private int _gameHeight;
        private int _numMines;
        /// <summary>
        /// Counts mines that do not yet carry a flag. MarkSquare lowers it only when a mined
        /// triangle is flagged and raises it when that flag is removed; reaching zero wins the
        /// game.
        /// </summary>
        private int _numMinesRemaining;
        /// <summary>
        /// Counts every flag currently placed, on mines or not, and feeds only the counter text.
        /// </summary>
        private int _numFlags;
        /// <summary>
        /// Once set by a win or a loss, every branch of UncoverSquare and MarkSquare is skipped,
        /// which freezes the board.
        /// </summary>
        private bool _gameover;

        // This random function is used to figure out where to place mines.
        private readonly Random _random = new Random();

        // This is the list holding all the triangles that are present in the game.
        private readonly List<Triangle> _board = new List<Triangle>();

        /// <summary>
        /// Each brush is built once per Initialize and the same brush object is assigned to every
        /// polygon showing that state. Uncovering or flagging swaps a polygon's Fill between these
        /// brushes, and _nearBrush1 to _nearBrush8 match the counts 1 to 8 in AdjMines.
        /// </summary>
        private ImageBrush _mineBrush;
        private ImageBrush _squareBrush;
        private ImageBrush _emptyBrush;
        private ImageBrush _nearBrush1;
        private ImageBrush _nearBrush2;
        private ImageBrush _nearBrush3;
        private ImageBrush _nearBrush4;
        private ImageBrush _nearBrush5;
        private ImageBrush _nearBrush6;
        private ImageBrush _nearBrush7;
        private ImageBrush _nearBrush8;
        private ImageBrush _flagBrush;

        /// <summary>
        /// Set by DrawBoard; the click handlers call Lose_Game and Win_Game and write textBox1
        /// through it.
        /// </summary>
        private MainWindow _parentWindow;

        // This list hold the triangles that should be cleared.
        private List<Triangle> toBeRemoved;

        #endregion

        /// <summary>
        /// Initializes the board, loads the triangles into the list, initializes mines and determines the numbering
        /// </summary>
        /// <param name="gameWidth"></param>
        /// <param name="gameHeight"></param>
        /// <param name="numMines"></param>
        public void Initialize(int gameWidth, int gameHeight, int numMines)
        {
            _gameWidth = gameWidth;
            _gameHeight = gameHeight;
            _numMines = numMines;
            // Both counters start at the full mine count, so the first counter text after a flag
            // reads, for example, 9/10.
            _numMinesRemaining = numMines;
            _numFlags = 0;

            // Brushes come first because CreateTriangle fills every new polygon with _squareBrush.
            // The board must exist before AddMines can find triangles to mine, and AddNumbering
            // must run last because it reads the ContainsMine flags that AddMines sets.
            CreateBrushes();
            LoadBoard();


            AddMines();
            AddNumbering();
        }


        /// <summary>
        /// Creates brushes for the empty triangles, mines, numbers and flags
        /// </summary>
        private void CreateBrushes()
        {
            // Each brush wraps one image loaded from a relative path under Resources.
            _mineBrush = new ImageBrush
                {
                    ImageSource = new BitmapImage(new Uri(@"Resources\square_hit.png", UriKind.Relative))
                };
            _squareBrush = new ImageBrush
                {
                    ImageSource = new BitmapImage(new Uri(@"Resources\square.png", UriKind.Relative))
                };
            _emptyBrush = new ImageBrush
                {
                    ImageSource = new BitmapImage(new Uri(@"Resources\square_empty.png", UriKind.Relative))
                };
            _nearBrush1 = new ImageBrush
                {
                    ImageSource = new BitmapImage(new Uri(@"Resources\square_one.png", UriKind.Relative))
                };
            _nearBrush2 = new ImageBrush
                {
                    ImageSource = new BitmapImage(new Uri(@"Resources\square_two.png", UriKind.Relative))
                };
            _nearBrush3 = new ImageBrush
                {
                    ImageSource = new BitmapImage(new Uri(@"Resources\square_three.png", UriKind.Relative))
                };
            _nearBrush4 = new ImageBrush
                {
                    ImageSource = new BitmapImage(new Uri(@"Resources\square_four.png", UriKind.Relative))
                };
            _nearBrush5 = new ImageBrush
                {
                    ImageSource = new BitmapImage(new Uri(@"Resources\square_five.png", UriKind.Relative))
                };
            _nearBrush6 = new ImageBrush
                {
                    ImageSource = new BitmapImage(new Uri(@"Resources\square_six.png", UriKind.Relative))
                };
            _nearBrush7 = new ImageBrush
                {
                    ImageSource = new BitmapImage(new Uri(@"Resources\square_seven.png", UriKind.Relative))
                };
            _nearBrush8 = new ImageBrush
                {
                    ImageSource = new BitmapImage(new Uri(@"Resources\square_eight.png", UriKind.Relative))
                };
            _flagBrush = new ImageBrush
                {
                    ImageSource = new BitmapImage(new Uri(@"Resources\square_Flag.png", UriKind.Relative))
                };
        }

        /// <summary>
        /// Generates a list of triangle classes which hold the information regarding triangles.
        /// </summary>
        private void LoadBoard()
        {
            // Builds every row with 2 * _gameWidth - 1 triangles, stored in column-major order.
            // For example, a width of 3 and a height of 2 gives 5 + 5 = 10 triangles.
            for (var i = 0; i < _gameWidth; i++)
            {
                for (var j = 0; j < _gameHeight; j++)
                {
                    // Even rows drop the split-0 triangle at column 0. When drawn, both kinds of
                    // row then start at 30 px and end at 20 * _gameWidth + 30 px, so the board
                    // edge is straight.
                    if (j % 2 == 0)
                    {
                        if (i > 0)
                        {
                            var tri = new Triangle();
                            tri.Initialize(i, j, 0, false);
                            _board.Add(tri);
                        }
                    }
                    else
                    {
                        var tri = new Triangle();
                        tri.Initialize(i, j, 0, false);
                        _board.Add(tri);
                    }
                    // Odd rows drop the split-1 triangle in the last column, which trims the right
                    // end of the row that DrawBoard shifts 10 px to the right.
                    if (j % 2 != 0)
                    {
                        if (i < _gameWidth - 1)
                        {
                            var tri = new Triangle();
                            tri.Initialize(i, j, 1, false);
                            _board.Add(tri);
                        }
                    }
                    else
                    {
                        var tri = new Triangle();
                        tri.Initialize(i, j, 1, false);
                        _board.Add(tri);
                    }
                }
            }
        }

        /// <summary>
        /// Places mines on random spots in the game board
        /// </summary>
        private void AddMines()
        {
            // The loop runs exactly _numMines times. A pick that lands on a slot with no triangle,
            // or on a triangle that already holds a mine, is retried through i--, so it does not
            // count.
            for (var i = 0; i < _numMines; i++)
            {
                // Determine the location for the mine randomly
                var xIndex = _random.Next(_gameWidth);
                // Next(n) returns 0 to n - 1, so a draw can land on one of the slots LoadBoard
                // left empty, such as column 0 with split 0 on an even row. Find then returns null
                // and the draw is retried. The loop ends only once _numMines distinct triangles
                // hold a mine.
                var yIndex = _random.Next(_gameHeight);
                // Choose which triangle, of the two present at that spot, the mine is placed on randomly. 0 = positive(bottom), 1 = negative(top) 
                var splitIndex = _random.Next(2);

                // The following search takes the random values created above and searches the board to find a matching triangle class.
                // If the list has no items, this means that triangle doesn't exist on the board;an example of this is a triangle on the outside edge of the board.
                var tri = _board.Find(s => s.HorizontalIndex == xIndex && s.VerticalIndex == yIndex && s.SplitIndex == splitIndex);
                // Both tests are needed. The null test covers the empty edge slots, and the
                // ContainsMine test stops two draws on one triangle from counting as two mines.
                if (tri != null && !tri.ContainsMine)
                {
                    // If the triangle exits and there is not a mine on it yet, set a mine on it!
                    tri.AddMine();
                }
                else
                {
                    // if the triangle doesn't exist or already holds a mine, reduce of counter by one.
                    i--;
                }
            }
        }

        /// <summary>
        /// This function goes through the triangles in the game list and determines the numbering for the triangles around the placed mines
        /// </summary>
        private void AddNumbering()
        {
            // Find all triangles that hold mines.
            var mineList = _board.FindAll(t => t.ContainsMine);
            

            // For each triangle containing a mine, we will find the adjacent triangles and determine the numbering.
            foreach (var triangle in mineList)
            {
                // This List contains all the triangles present adjacent to the current triangle.
                var adjTriangleList = new List<Triangle>();

                // Each case below looks up twelve cells: the three in the same row on each side
                // and those touching across the rows above and below. For a down triangle at
                // column 2, row 4, the lookups are (1,3,0), (1,3,1), (2,3,0), (2,3,1), (2,4,0),
                // (1,4,1), (1,5,1), (3,4,0), (3,4,1), (3,3,0), (2,5,0) and (2,5,1). ClearArea uses
                // the same four tables, so a change here must be mirrored there.
                if (triangle.SplitIndex == 1)
                {
                    // This statement is very important in the calculations of locations.
                    // This divides the given board into 4 sections: 
                    // 1- All down triangles on an even row
                    // 2- All down triangles on an odd row 
                    // 3- All up triangles on an even row
                    // 4- All up triangles on an odd row 

                    // The down triangles and the up triangles have very different calculations to find their adjacent mines.

                    // 1- All down triangles on an even row
                    if (triangle.VerticalIndex % 2 == 0)
                    {
                        // A lookup past the board edge, or into a slot LoadBoard left empty,
                        // returns null from Find. Those nulls stay in the list until the Where
                        // filter removes them. A mine at column 0, row 0, split 1 finds only 4 of
                        // its 12 cells.
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex - 1 &&
                                                                         s.VerticalIndex == triangle.VerticalIndex - 1 &&
                                                                         s.SplitIndex == 0));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex - 1 &&
                                                                         s.VerticalIndex == triangle.VerticalIndex - 1 &&
                                                                         s.SplitIndex == 1));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex &&
                                                                         s.VerticalIndex == triangle.VerticalIndex - 1 &&
                                                                         s.SplitIndex == 0));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex &&
                                                                         s.VerticalIndex == triangle.VerticalIndex - 1 &&
                                                                         s.SplitIndex == 1));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex &&
                                                                         s.VerticalIndex == triangle.VerticalIndex &&
                                                                         s.SplitIndex == 0));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex - 1 &&
                                                                         s.VerticalIndex == triangle.VerticalIndex &&
                                                                         s.SplitIndex == 1));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex - 1 &&
                                                                         s.VerticalIndex == triangle.VerticalIndex + 1 &&
                                                                         s.SplitIndex == 1));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex + 1 &&
                                                                         s.VerticalIndex == triangle.VerticalIndex &&
                                                                         s.SplitIndex == 0));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex + 1 &&
                                                                         s.VerticalIndex == triangle.VerticalIndex &&
                                                                         s.SplitIndex == 1));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex + 1 &&
                                                                         s.VerticalIndex == triangle.VerticalIndex - 1 &&
                                                                         s.SplitIndex == 0));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex &&
                                                                         s.VerticalIndex == triangle.VerticalIndex + 1 &&
                                                                         s.SplitIndex == 0));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex &&
                                                                         s.VerticalIndex == triangle.VerticalIndex + 1 &&
                                                                         s.SplitIndex == 1));
                    }
                    // 2- All down triangles on an odd row 
                    else
                    {
                        // On odd rows the triangles sit 10 px further right, so the row above is
                        // reached at columns x and x + 1 instead of x - 1 and x.
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex &&
                                                                         s.VerticalIndex == triangle.VerticalIndex - 1 &&
                                                                         s.SplitIndex == 0));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex &&
                                                                         s.VerticalIndex == triangle.VerticalIndex - 1 &&
                                                                         s.SplitIndex == 1));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex + 1 &&
                                                                         s.VerticalIndex == triangle.VerticalIndex - 1 &&
                                                                         s.SplitIndex == 0));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex + 1 &&
                                                                         s.VerticalIndex == triangle.VerticalIndex - 1 &&
                                                                         s.SplitIndex == 1));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex &&
                                                                         s.VerticalIndex == triangle.VerticalIndex &&
                                                                         s.SplitIndex == 0));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex - 1 &&
                                                                         s.VerticalIndex == triangle.VerticalIndex &&
                                                                         s.SplitIndex == 1));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex &&
                                                                         s.VerticalIndex == triangle.VerticalIndex + 1 &&
                                                                         s.SplitIndex == 1));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex + 1 &&
                                                                         s.VerticalIndex == triangle.VerticalIndex &&
                                                                         s.SplitIndex == 0));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex + 1 &&
                                                                         s.VerticalIndex == triangle.VerticalIndex &&
                                                                         s.SplitIndex == 1));
                        // This lookup reaches the triangle that touches only this one's top-right
                        // corner. For example, a down triangle at column 1 on row 3 has its top
                        // edge at 60 to 80 px. The up triangle at column 3 on row 2 has its base
                        // at 80 to 100 px, so the two meet at 80 px.
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex + 2 &&
                                                                         s.VerticalIndex == triangle.VerticalIndex - 1 &&
                                                                         s.SplitIndex == 0));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex + 1 &&
                                                                         s.VerticalIndex == triangle.VerticalIndex + 1 &&
                                                                         s.SplitIndex == 0));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex + 1 &&
                                                                         s.VerticalIndex == triangle.VerticalIndex + 1 &&
                                                                         s.SplitIndex == 1));
                    }
                } else
                {
                    // 3- All up triangles on an even row
                    if (triangle.VerticalIndex % 2 == 0)
                    {
                        // An up triangle on an even row has its apex at 20 * x + 30 px. The
                        // triangles above it are the odd-row ones at x - 1 and x, whose edges meet
                        // that point.
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex - 1 &&
                                                                         s.VerticalIndex == triangle.VerticalIndex - 1 &&
                                                                         s.SplitIndex == 0));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex - 1 &&
                                                                         s.VerticalIndex == triangle.VerticalIndex - 1 &&
                                                                         s.SplitIndex == 1));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex &&
                                                                         s.VerticalIndex == triangle.VerticalIndex - 1 &&
                                                                         s.SplitIndex == 0));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex &&
                                                                         s.VerticalIndex == triangle.VerticalIndex &&
                                                                         s.SplitIndex == 1));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex - 1 &&
                                                                         s.VerticalIndex == triangle.VerticalIndex &&
                                                                         s.SplitIndex == 0));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex - 1 &&
                                                                         s.VerticalIndex == triangle.VerticalIndex &&
                                                                         s.SplitIndex == 1));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex - 1 &&
                                                                         s.VerticalIndex == triangle.VerticalIndex + 1 &&
                                                                         s.SplitIndex == 1));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex - 1 &&
                                                                         s.VerticalIndex == triangle.VerticalIndex + 1 &&
                                                                         s.SplitIndex == 0));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex + 1 &&
                                                                         s.VerticalIndex == triangle.VerticalIndex &&
                                                                         s.SplitIndex == 0));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex &&
                                                                         s.VerticalIndex == triangle.VerticalIndex + 1 &&
                                                                         s.SplitIndex == 0));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex &&
                                                                         s.VerticalIndex == triangle.VerticalIndex + 1 &&
                                                                         s.SplitIndex == 1));
                        // This lookup reaches the triangle meeting only this one's bottom-left
                        // corner. For example, an up triangle at column 3 on row 4 has its base at
                        // 80 to 100 px. The down triangle at column 1 on row 5 has its top edge at
                        // 60 to 80 px.
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex - 2 &&
                                                                         s.VerticalIndex == triangle.VerticalIndex + 1 &&
                                                                         s.SplitIndex == 1));
                    }
                    // 4- All up triangles on an odd row 
                    else
                    {
                        // An up triangle on an odd row has its apex at 20 * x + 40 px. That point
                        // is shared by the even-row triangles at columns x and x + 1 above it.
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex &&
                                                                         s.VerticalIndex == triangle.VerticalIndex - 1 &&
                                                                         s.SplitIndex == 0));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex &&
                                                                         s.VerticalIndex == triangle.VerticalIndex - 1 &&
                                                                         s.SplitIndex == 1));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex + 1 &&
                                                                         s.VerticalIndex == triangle.VerticalIndex - 1 &&
                                                                         s.SplitIndex == 0));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex &&
                                                                         s.VerticalIndex == triangle.VerticalIndex &&
                                                                         s.SplitIndex == 1));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex - 1 &&
                                                                         s.VerticalIndex == triangle.VerticalIndex &&
                                                                         s.SplitIndex == 0));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex - 1 &&
                                                                         s.VerticalIndex == triangle.VerticalIndex &&
                                                                         s.SplitIndex == 1));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex - 1 &&
                                                                         s.VerticalIndex == triangle.VerticalIndex + 1 &&
                                                                         s.SplitIndex == 1));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex + 1 &&
                                                                         s.VerticalIndex == triangle.VerticalIndex &&
                                                                         s.SplitIndex == 0));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex &&
                                                                         s.VerticalIndex == triangle.VerticalIndex + 1 &&
                                                                         s.SplitIndex == 0));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex &&
                                                                         s.VerticalIndex == triangle.VerticalIndex + 1 &&
                                                                         s.SplitIndex == 1));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex + 1 &&
                                                                         s.VerticalIndex == triangle.VerticalIndex + 1 &&
                                                                         s.SplitIndex == 0));
                        adjTriangleList.Add(_board.Find(s => s.HorizontalIndex == triangle.HorizontalIndex + 1 &&
                                                                         s.VerticalIndex == triangle.VerticalIndex + 1 &&
                                                                         s.SplitIndex == 1));
                    }
                }
                // The most important restriction in this project is the NO NULL TRIANGLE RULE: NO NULL TRIANGLE SHALL EXIST!
                foreach (var tTriangle in adjTriangleList.Where(tTriangle => tTriangle != null))
                    tTriangle.AddAdjacentMine();
            }
        }

        /// <summary>
        /// Takes the logical board and draws it on the Canvas. This function also adds the click properties to the triangles
        /// </summary>
        /// <param name="sender">The sender is a WPF window in this case, this passes the window to the class so it can access elements on the window</param>
        public void DrawBoard(object sender)
        {
            // The cast throws if sender is not a MainWindow, and the handlers attached below
            // depend on this field.
            _parentWindow = (MainWindow)sender; // The sender is a WPF window

            // Iterate through the vertical height of the board
            for (int j = 0; j < _gameHeight; j++)
            {
                // Iterate through the horizontal width of the board
                for (int i = 0; i < _gameWidth; i++)
                {
                    // Create two triangles per spot in the board. One for the positive side of the square and one for the negative
                    var posTriangle = CreateTriangle(true);
                    // CreateTriangle(true) builds the apex-up shape used for split 0, and
                    // CreateTriangle(false) builds the apex-down shape used for split 1. Both are
                    // made for every slot, including the slots LoadBoard left empty.
                    var negTriangle = CreateTriangle(false);

                    // Determining the location. Three situations to cover:
                    //  __  ___  ___
                    // /0 \/1 \/2 \
                    // \__/\__/\__/ 0
                    // /1 \/2 \/3 \
                    // \__/\__/\__/ 1
                    // /2 \/3 \/4 \
                    // \__/\__/\__/ 2
                    if (j % 2 > 0)
                    {
                        // __
                        // \/
                        // __ Triangles on odd numbered rows get moved to the right by 10 pixels.
                        // /\
                        Canvas.SetTop(posTriangle, j * 18 + 20);
                        // Rows step by 18 px, the triangle height, and columns by 20 px with the
                        // down triangle 10 px after the up one. For example, column 2 on row 3
                        // gives top 74 and lefts 70 and 80.
                        Canvas.SetLeft(posTriangle, i * 20 + 30);

                        Canvas.SetTop(negTriangle, j * 18 + 20);
                        Canvas.SetLeft(negTriangle, i * 20 + 40);

                    }
                    else
                    {
                        // /\
                        // __
                        // \/ All other spots stay at their grid location.
                        // __
                        Canvas.SetTop(posTriangle, j * 18 + 20);
                        // With no shift, column 2 on row 4 gives top 92 and lefts 60 and 70.
                        // Column 0 on an even row has no split-0 triangle, so its polygon at 20 px
                        // is never shown.
                        Canvas.SetLeft(posTriangle, i * 20 + 20);

                        Canvas.SetTop(negTriangle, j * 18 + 20);
                        Canvas.SetLeft(negTriangle, i * 20 + 30);

                    }

                    // Add Click Methods to the Triangles. Mouse Left Click is the uncovering of a square, and Right is setting a flag
                    posTriangle.MouseLeftButtonUp += UncoverSquare;
                    // Handlers go on both polygons before the lookup below. A polygon whose slot
                    // has no Triangle is never added to the canvas, so it never raises these
                    // events.
                    posTriangle.MouseRightButtonUp += MarkSquare;
                    negTriangle.MouseLeftButtonUp += UncoverSquare;
                    negTriangle.MouseRightButtonUp += MarkSquare;

                    // Each Find scans the whole board list, once per polygon.
                    var posTri = _board.Find(s => s.HorizontalIndex == i && s.VerticalIndex == j && s.SplitIndex == 0);

                    var negTri = _board.Find(s => s.HorizontalIndex == i && s.VerticalIndex == j && s.SplitIndex == 1);

                    // The polygon is handed to its Triangle before being shown, because
                    // GetTriangle(Polygon) later matches clicks through the triangle's Shape.
                    if (posTri != null)
                    {
                        posTri.SetTriangle(posTriangle);
                        _parentWindow.canvas1.Children.Add(posTriangle);
                    }

                    if (negTri != null)
                    {
                        negTri.SetTriangle(negTriangle);
                        _parentWindow.canvas1.Children.Add(negTriangle);
                    }
                }
            }
        }

        /// <summary>
        /// This function is what happens when a user clicks on a square
        /// </summary>
        /// <param name="sender">The triangle that is being clicked on!</param>
        /// <param name="e">Mouse Event Argument</param>
        private void UncoverSquare(object sender, MouseEventArgs e)
        {
            // Only polygons added to the canvas in DrawBoard carry this handler, and each of them
            // was passed to a Triangle, so the lookup matches one.
            var tri = GetTriangle((Polygon)sender);
            // A flagged triangle ignores left clicks in both branches, so a flag protects a mine
            // from being uncovered.
            if (tri.ContainsMine && !tri.Flagged && !_gameover)
            {
                // The hit mine is drawn and marked clicked before Lose_Game runs, and _gameover is
                // set first so that further clicks are ignored.
                tri.Shape.Fill = _mineBrush;
                tri.Click();
                _gameover = true;
                _parentWindow.Lose_Game();
            }
            else if (!tri.Flagged&&!tri.Clicked&&!_gameover)
            {
                
                // AdjMines shows the count, and for a zero it floods outward through ClearArea
                // before the win check below runs.
                AdjMines(tri);
                

                // The game is won when the only unclicked triangles left are as many as there are
                // mines. With 152 triangles and 20 mines, that means all 132 safe ones are
                // uncovered. A flag on a safe triangle keeps it unclicked and blocks this win.
                var unclicked = _board.FindAll(s => !s.Clicked);
                if (unclicked.Count == _numMines)
                {
                   
                    _gameover = true;
                    _parentWindow.Win_Game();
                }

            }
        }

        /// <summary>
        /// This function places a marker on a triangle that has not been clicked
        /// </summary>
        /// <param name="sender">A triangle that the user does not want clicked.</param>
        /// <param name="e">Mouse Event Argument</param>
        private void MarkSquare(object sender, MouseEventArgs e)
        {
            // The same lookup as in UncoverSquare, for the same reason.
            var tri = GetTriangle((Polygon)sender);
            // The first branch places a flag on a covered, unflagged triangle, and the second
            // branch removes one. Uncovered triangles accept neither.
            if (!tri.Clicked && !tri.Flagged&&!_gameover)
            {
                tri.Shape.Fill = _flagBrush;
                tri.Flag(true);
                _numFlags++;
                // Only a flag on a real mine lowers the remaining count, so flags on safe
                // triangles do not bring the game closer to a win here.
                if (tri.ContainsMine)
                    _numMinesRemaining--;
                // Reaching zero means every mine is flagged, which is a second way to win besides
                // uncovering all safe triangles.
                if (_numMinesRemaining == 0)
                {
                    _parentWindow.Win_Game();
                    _gameover = true;
                }
                                
                // The counter shows flags still available out of the total. For example, 10 mines
                // with 3 flags placed reads 7/10.
                _parentWindow.textBox1.Text = string.Format("{0}/{1}", _numMines - _numFlags, _numMines);
            }
            else if (!tri.Clicked && tri.Flagged&&!_gameover)
            {
                // Unflagging restores the covered image and reverses both counters, keeping them
                // in step with the flags on the board.
                tri.Shape.Fill = _squareBrush;
                tri.Flag(false);
                _numFlags--;
                if (tri.ContainsMine)
                   _numMinesRemaining++;
                _parentWindow.textBox1.Text = string.Format("{0}/{1}", _numMines - _numFlags, _numMines);
            }
        }

        /// <summary>
        /// This function removes all triangles without adjacent mines touching a triangle with a zero.
        /// Very important function.
        /// </summary>
        /// <param name="originTriangle"></param>
        private void ClearArea(Triangle originTriangle)
        {
            // Initialize tobeRemoved list with just one triangle.
            toBeRemoved = new List<Triangle> { originTriangle };
            // Clear the triangle
            originTriangle.Click();
            // Change the color of the triangle to be an empty color
            originTriangle.Shape.Fill = _emptyBrush;
            
            // The loop reads Count on every pass because ClearTriangle appends newly found zero
            // triangles to toBeRemoved while this loop runs. Processing them in turn is how the
            // clearing spreads, and a foreach would throw when the list changes.
            for (var i = 0; i < toBeRemoved.Count; i++)
            {
                var xIndex = toBeRemoved[i].HorizontalIndex;
                var yIndex = toBeRemoved[i].VerticalIndex;
                var sIndex = toBeRemoved[i].SplitIndex;
                // The four neighbour tables below match those in AddNumbering case for case. The
                // triangles cleared from a zero are therefore the same twelve cells that were
                // counted for it.
                if (sIndex == 1)
                {
                    if (yIndex % 2 == 0)
                    {
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex - 1 && s.VerticalIndex == yIndex - 1 && s.SplitIndex == 0));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex - 1 && s.VerticalIndex == yIndex - 1 && s.SplitIndex == 1));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex && s.VerticalIndex == yIndex - 1 && s.SplitIndex == 0));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex && s.VerticalIndex == yIndex - 1 && s.SplitIndex == 1));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex && s.VerticalIndex == yIndex && s.SplitIndex == 0));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex -1 && s.VerticalIndex == yIndex && s.SplitIndex == 1));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex -1 && s.VerticalIndex == yIndex+1 && s.SplitIndex == 1));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex+1 && s.VerticalIndex == yIndex && s.SplitIndex == 0));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex+1 && s.VerticalIndex == yIndex && s.SplitIndex == 1));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex+1 && s.VerticalIndex == yIndex-1 && s.SplitIndex == 0));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex && s.VerticalIndex == yIndex+1 && s.SplitIndex == 0));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex && s.VerticalIndex == yIndex+1 && s.SplitIndex == 1));
                    }
                    else
                    {
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex && s.VerticalIndex == yIndex-1 && s.SplitIndex == 0));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex && s.VerticalIndex == yIndex-1 && s.SplitIndex == 1));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex+1 && s.VerticalIndex == yIndex-1 && s.SplitIndex == 0));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex+1 && s.VerticalIndex == yIndex-1 && s.SplitIndex == 1));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex && s.VerticalIndex == yIndex && s.SplitIndex == 0));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex-1 && s.VerticalIndex == yIndex && s.SplitIndex == 1));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex && s.VerticalIndex == yIndex+1 && s.SplitIndex == 1));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex+1 && s.VerticalIndex == yIndex && s.SplitIndex == 0));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex+1 && s.VerticalIndex == yIndex && s.SplitIndex == 1));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex+2 && s.VerticalIndex == yIndex-1 && s.SplitIndex == 0));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex+1 && s.VerticalIndex == yIndex+1 && s.SplitIndex == 0));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex+1 && s.VerticalIndex == yIndex+1 && s.SplitIndex == 1));
                    }
                }
                else
                {
                    if (yIndex % 2 == 0)
                    {
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex - 1 && s.VerticalIndex == yIndex - 1 && s.SplitIndex == 0));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex - 1 && s.VerticalIndex == yIndex - 1 && s.SplitIndex == 1));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex && s.VerticalIndex == yIndex - 1 && s.SplitIndex == 0));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex && s.VerticalIndex == yIndex && s.SplitIndex == 1));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex - 1 && s.VerticalIndex == yIndex && s.SplitIndex == 0));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex - 1 && s.VerticalIndex == yIndex && s.SplitIndex == 1));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex - 1 && s.VerticalIndex == yIndex + 1 && s.SplitIndex == 1));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex - 1 && s.VerticalIndex == yIndex + 1 && s.SplitIndex == 0));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex + 1 && s.VerticalIndex == yIndex && s.SplitIndex == 0));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex && s.VerticalIndex == yIndex + 1 && s.SplitIndex == 0));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex && s.VerticalIndex == yIndex + 1 && s.SplitIndex == 1));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex - 2 && s.VerticalIndex == yIndex + 1 && s.SplitIndex == 1));
                    }
                    else
                    {
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex && s.VerticalIndex == yIndex - 1 && s.SplitIndex == 0));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex && s.VerticalIndex == yIndex - 1 && s.SplitIndex == 1));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex + 1 && s.VerticalIndex == yIndex - 1 && s.SplitIndex == 0));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex && s.VerticalIndex == yIndex && s.SplitIndex == 1));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex - 1 && s.VerticalIndex == yIndex && s.SplitIndex == 0));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex - 1 && s.VerticalIndex == yIndex && s.SplitIndex == 1));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex - 1 && s.VerticalIndex == yIndex + 1 && s.SplitIndex == 1));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex + 1 && s.VerticalIndex == yIndex && s.SplitIndex == 0));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex && s.VerticalIndex == yIndex + 1 && s.SplitIndex == 0));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex && s.VerticalIndex == yIndex + 1 && s.SplitIndex == 1));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex + 1 && s.VerticalIndex == yIndex + 1 && s.SplitIndex == 0));
                        ClearTriangle(_board.Find(s => s.HorizontalIndex == xIndex + 1 && s.VerticalIndex == yIndex + 1 && s.SplitIndex == 1));
                    }
                }
            }
        }


        /// <summary>
        /// Clears a given triangle by making it its empty colour and adding it to the clear list to check for neighboring triangles with zero adjacent mines.
        /// </summary>
        /// <param name="tri"></param>
        private void ClearTriangle(Triangle tri)
        {
            // Neighbour lookups return null past the board edges and at the missing corner slots,
            // so a null is skipped rather than treated as an error. Flagged tiles are left covered.
            if (tri == null || tri.Flagged) return;
            // An unclicked zero triangle is uncovered and queued so that its own neighbours are
            // visited later. Because the queueing test checks Clicked after earlier visits have
            // called Click, a triangle reached twice is not queued again.
            if (tri.AdjacentMines == 0 && !tri.Clicked)
            {
                tri.Click();
                tri.Shape.Fill = _emptyBrush;
                toBeRemoved.Add(tri);
            }
            else if (!tri.Clicked)
            {
                // A triangle with a count is uncovered and shown, but not queued, so the spread
                // stops at numbered triangles. AdjMines is reached here only for counts above
                // zero, so it never calls ClearArea, which would replace toBeRemoved while the
                // loop is still running.
                tri.Click();
                AdjMines(tri);
            }
        }

        /// <summary>
        /// Returns the triangle class via a set of three indices.
        /// </summary>
        /// <param name="xIndex"></param>
        /// <param name="yIndex"></param>
        /// <param name="splitIndex"></param>
        /// <returns></returns>
        private Triangle GetTriangle(int xIndex, int yIndex, int splitIndex)
        {
            // Returns null when no triangle has these indices, for example column 0 with split 0
            // on an even row.
            return _board.Find(s => s.HorizontalIndex == xIndex && s.VerticalIndex == yIndex && s.SplitIndex == splitIndex);
        }

        /// <summary>
        /// Returns the triangle class via a polygon
        /// </summary>
        /// <param name="triangle"></param>
        /// <returns></returns>
        private Triangle GetTriangle(Polygon triangle)
        {
            // Matches the Triangle whose Shape is this polygon, as attached by SetTriangle in
            // DrawBoard. It returns null if none matches.
            return _board.Find(s => s.Shape == triangle);
        }

        /// <summary>
        /// Depending on the number of adjacent mines, change the set brush of the triangle.
        /// </summary>
        /// <param name="triangle"></param>
        private void AdjMines(Triangle triangle)
        {
            // The count picks the brush, so AdjacentMines must already be set by AddNumbering.
            switch (triangle.AdjacentMines)
            {
                case 0:
                    // A zero starts the flood from this triangle; ClearArea marks it clicked and
                    // fills it with _emptyBrush itself. This branch is reached only from
                    // UncoverSquare, because ClearTriangle handles zero triangles itself.
                    ClearArea(triangle);
                    triangle.Shape.Fill = _emptyBrush;
                    triangle.Click();
                    break;
                case 1:
                    triangle.Shape.Fill = _nearBrush1;
                    triangle.Click();
                    break;
                case 2:
                    triangle.Shape.Fill = _nearBrush2;
                    triangle.Click();
                    break;
                case 3:
                    triangle.Shape.Fill = _nearBrush3;
                    triangle.Click();
                    break;
                case 4:
                    triangle.Shape.Fill = _nearBrush4;
                    triangle.Click();
                    break;
                case 5:
                    triangle.Shape.Fill = _nearBrush5;
                    triangle.Click();
                    break;
                case 6:
                    triangle.Shape.Fill = _nearBrush6;
                    triangle.Click();
                    break;
                case 7:
                    triangle.Shape.Fill = _nearBrush7;
                    triangle.Click();
                    break;
                case 8:
                    triangle.Shape.Fill = _nearBrush8;
                    triangle.Click();
                    break;
            }
        }

        /// <summary>
        /// Generates a Polygon object
        /// </summary>
        /// <param name="invert">Decides whether the triangle is facing up or down</param>
        /// <returns></returns>
        private Polygon CreateTriangle(bool invert)
        {
            // Each polygon sits in a 20 by 20 box and starts with the covered image, the state
            // every triangle has until it is clicked or flagged.
            var triangle = new Polygon
                {
                    Width = 20,
                    Height = 20,
                    Stroke = Brushes.Black,
                    Fill = _squareBrush,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    VerticalAlignment = VerticalAlignment.Top,
                };
            // With invert false the apex points down at (10, 18); with invert true it points up at
            // (10, 0). Both are 18 px tall, matching the 18 px row step in DrawBoard.
            if (!invert)
            {
                triangle.Points.Add(new Point(0, 0));
                triangle.Points.Add(new Point(10, 18));
                triangle.Points.Add(new Point(20, 0));
                triangle.Width = 20;

            }
            else
            {
                // The shared base lies along y = 18 and the apex at the middle of the top, so two
                // of these 10 px apart interlock with the down shape between them.
                triangle.Points.Add(new Point(0, 18));
                triangle.Points.Add(new Point(10, 0));
                triangle.Points.Add(new Point(20, 18));
            }

            return triangle;
        }
    }
}
