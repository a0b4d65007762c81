/*
 * Runs a Minesweeper game on a grid of hexagons drawn on the main window's canvas. Initialize
 * builds the cell list column by column, places mines at random cells, counts each cell's mined
 * neighbours and loads the tile images. DrawBoard must come after Initialize, because it places
 * one Polygon per cell using those images and hooks up the mouse handlers. A left click either
 * ends the game on a mine or reveals a count, and a zero count floods outward through ClearArea. A
 * right click toggles a flag and updates the counter text, and the shared _gameover flag stops
 * both handlers once a win or loss is reported.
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
    class HexagonGame
    {
        /// <summary>
        /// Supplies the random column and row for each mine picked in AddMines.
        /// </summary>
        readonly Random _random = new Random();

        // The Minesweep game board
        private readonly List<Hexagon> _board = new List<Hexagon>();
        /// <summary>
        /// Board size in cells: _gameWidth is the column count (HorizontalIndex runs 0 to width-1)
        /// and _gameHeight is the row count.
        /// </summary>
        private int _gameWidth;
        private int _gameHeight;
        /// <summary>
        /// _numMines is the fixed total. _numMinesRemaining drops only when a mined cell is flagged
        /// and rises again when that flag is removed, so it reaches zero once every mine carries a
        /// flag.
        /// </summary>
        private int _numMines;
        private int _numMinesRemaining;
        /// <summary>
        /// Counts the flags currently placed, whether right or wrong; the counter text shows
        /// _numMines minus this value.
        /// </summary>
        private int _numFlags;
        /// <summary>
        /// Set on a win or a loss; every branch of both click handlers requires it to be false.
        /// </summary>
        private bool _gameover;

        /// <summary>
        /// These are the tile images used as polygon fills. _mineBrush shows the mine that was hit,
        /// _squareBrush a covered cell, _emptyBrush a revealed zero, _nearBrush1 to _nearBrush8 a
        /// revealed count, and _flagBrush a flagged cell.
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
        /// The window passed to DrawBoard, which the handlers use to report the result and update
        /// the counter text box.
        /// </summary>
        private MainWindow _parentWindow;

        /// <summary>
        /// Resets the counters and builds the board, in an order that matters. Mines must exist
        /// before AddNumbering counts them, and the brushes must exist before DrawBoard creates
        /// polygons filled with _squareBrush.
        /// </summary>
        public void Initialize(int gameWidth, int gameHeight, int numMines)
        {
            this._gameWidth = gameWidth;
            this._gameHeight = gameHeight;
            this._numMines = numMines;
            this._numMinesRemaining = numMines;
            this._numFlags = 0;
            LoadBoard();
            AddMines();
            AddNumbering();
            CreateBrushes();
        }

        /// <summary>
        /// Loads each tile image from a relative path under Resources.
        /// </summary>
        private void CreateBrushes()
        {
            _mineBrush = new ImageBrush { ImageSource = new BitmapImage(new Uri(@"Resources\square_hit.png", UriKind.Relative)) };
            _squareBrush = new ImageBrush { ImageSource = new BitmapImage(new Uri(@"Resources\square.png", UriKind.Relative)) };
            _emptyBrush = new ImageBrush { ImageSource = new BitmapImage(new Uri(@"Resources\square_empty.png", UriKind.Relative)) };
            _nearBrush1 = new ImageBrush { ImageSource = new BitmapImage(new Uri(@"Resources\square_one.png", UriKind.Relative)) };
            _nearBrush2 = new ImageBrush { ImageSource = new BitmapImage(new Uri(@"Resources\square_two.png", UriKind.Relative)) };
            _nearBrush3 = new ImageBrush { ImageSource = new BitmapImage(new Uri(@"Resources\square_three.png", UriKind.Relative)) };
            _nearBrush4 = new ImageBrush { ImageSource = new BitmapImage(new Uri(@"Resources\square_four.png", UriKind.Relative)) };
            _nearBrush5 = new ImageBrush { ImageSource = new BitmapImage(new Uri(@"Resources\square_five.png", UriKind.Relative)) };
            _nearBrush6 = new ImageBrush { ImageSource = new BitmapImage(new Uri(@"Resources\square_six.png", UriKind.Relative)) };
            _nearBrush7 = new ImageBrush { ImageSource = new BitmapImage(new Uri(@"Resources\square_seven.png", UriKind.Relative)) };
            _nearBrush8 = new ImageBrush { ImageSource = new BitmapImage(new Uri(@"Resources\square_eight.png", UriKind.Relative)) };
            _flagBrush = new ImageBrush { ImageSource = new BitmapImage(new Uri(@"Resources\square_Flag.png", UriKind.Relative)) };
        }

        /// <summary>
        /// Adds width × height cells column by column; for example, a 3 × 2 board gets (0,0),
        /// (0,1), (1,0), (1,1), (2,0), (2,1).
        /// </summary>
        private void LoadBoard()
        {
            for (int i = 0; i < _gameWidth; i++)
            {
                for (int j = 0; j < _gameHeight; j++)
                {
                    var hex = new Hexagon();
                    hex.Initialize(i, j);
                    _board.Add(hex);
                }
            }
        }

        /// <summary>
        /// Keeps picking random cells until _numMines distinct cells hold a mine. When a pick is
        /// already mined, i-- repeats that iteration, so a duplicate pick does not lower the count.
        /// </summary>
        private void AddMines()
        {
            for (int i = 0; i < _numMines; i++)
            {
                int x = _random.Next(_gameWidth);
                int y = _random.Next(_gameHeight);
                var hex = _board.Find(s => s.HorizontalIndex == x && s.VerticalIndex == y);
                if (!hex.ContainsMine) hex.AddMine();
                else i--;
            }
        }

        // Inform squares of neighbouring mines.
        private void AddNumbering()
        {
            // Works outward from each mine rather than inward from each cell: every mine adds one
            // to each existing neighbour. A cell next to two mines therefore ends at 2, and a mine
            // next to another mine also gets a count.
            var minesLocations = _board.FindAll(s => s.ContainsMine);
            foreach (Hexagon hex in minesLocations)
            {
                // These are the cells directly above and below in the same column, plus the cells
                // on the same row in the columns to either side. Find returns null for indexes off
                // the board, and those entries are filtered out later.
                var locations = new List<Hexagon>
                {
                    _board.Find(s => s.HorizontalIndex == hex.HorizontalIndex && s.VerticalIndex == (hex.VerticalIndex - 1)),
                    _board.Find(s => s.HorizontalIndex == hex.HorizontalIndex && s.VerticalIndex == (hex.VerticalIndex + 1)),
                    _board.Find(s => s.HorizontalIndex == (hex.HorizontalIndex - 1) && s.VerticalIndex == hex.VerticalIndex),
                    _board.Find(s => s.HorizontalIndex == (hex.HorizontalIndex + 1) && s.VerticalIndex == hex.VerticalIndex),
                };
                // Odd columns are drawn half a cell higher, so their remaining two neighbours sit
                // one row up in the adjacent columns, while even columns reach one row down. A
                // mine at (3,5) touches (3,4), (3,6), (2,5), (4,5), (4,4) and (2,4); a mine at
                // (2,5) touches (2,4), (2,6), (1,5), (3,5), (3,6) and (1,6).
                if (hex.HorizontalIndex % 2 != 0)
                {
                    locations.Add(_board.Find(s => s.HorizontalIndex == (hex.HorizontalIndex + 1) && s.VerticalIndex == (hex.VerticalIndex - 1)));
                    locations.Add(_board.Find(s => s.HorizontalIndex == (hex.HorizontalIndex - 1) && s.VerticalIndex == (hex.VerticalIndex - 1)));
                }
                else
                {
                    locations.Add(_board.Find(s => s.HorizontalIndex == (hex.HorizontalIndex + 1) && s.VerticalIndex == (hex.VerticalIndex + 1)));
                    locations.Add(_board.Find(s => s.HorizontalIndex == (hex.HorizontalIndex - 1) && s.VerticalIndex == (hex.VerticalIndex + 1)));
                }
                // Drops the null entries produced at the board edge.
                foreach (Hexagon tHex in locations.Where(tHex => tHex != null))
                {
                    tHex.AddAdjacentMine();
                }
            }
        }

        /// <summary>
        /// Keeps the sender as the window for later callbacks, then adds one polygon per cell to
        /// its canvas. Each polygon is linked to its Hexagon through SetHexagon, which
        /// GetHexagon(Polygon) relies on to map clicks back to cells.
        /// </summary>
        public void DrawBoard(object sender)
        {
            _parentWindow = (MainWindow)sender;

            for (int i = 0; i < _gameWidth; i++)
            {
                for (int j = 0; j < _gameHeight; j++)
                {
                    var hex = CreateHexagon();

                    // Columns are 15 px apart while a hexagon is 20 px wide, so neighbouring
                    // columns interlock. Rows are 18 px apart, the hexagon's height, and odd
                    // columns start 9 px higher. For example, cell (1,2) goes to top 47, left 35,
                    // and cell (2,2) goes to top 56, left 50.
                    if (i % 2 == 0)
                    {
                        Canvas.SetTop(hex, (j * 18) + 20);
                        Canvas.SetLeft(hex, (i * 15) + 20);
                    }
                    else
                    {
                        Canvas.SetTop(hex, (j * 18) + 11);
                        Canvas.SetLeft(hex, (i * 15) + 20);
                    }
                    var hexagon = _board.Find(s => s.HorizontalIndex == i && s.VerticalIndex == j);
                    hexagon.SetHexagon(hex);
                    _parentWindow.canvas1.Children.Add(hex);
                }
            }
        }

        /// <summary>
        /// Builds a flat-topped hexagon in a 20 × 18 box: the points run from the left tip at (0,9)
        /// along the bottom edge to the right tip at (20,9), then back along the top edge. It
        /// starts covered and carries both click handlers.
        /// </summary>
        private Polygon CreateHexagon()
        {
            var myPolygon = new Polygon
            {
                Width = 20,
                Height = 20,
                Stroke = Brushes.Black,
                Fill = _squareBrush,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top
            };

            myPolygon.Points.Add(new Point(0, 9));
            myPolygon.Points.Add(new Point(5, 18));
            myPolygon.Points.Add(new Point(15, 18));
            myPolygon.Points.Add(new Point(20, 9));
            myPolygon.Points.Add(new Point(15, 0));
            myPolygon.Points.Add(new Point(5, 0));

            myPolygon.MouseLeftButtonUp += UncoverSquare;
            myPolygon.MouseRightButtonUp += MarkSquare;

            return myPolygon;
        }

        /// <summary>
        /// A click on an unflagged mine shows the hit image and reports a loss. Otherwise an
        /// unflagged, unrevealed cell is revealed, and the game is won when the unrevealed cells
        /// number exactly _numMines, so only mines remain covered. For example, on a 10 × 10 board
        /// with 15 mines, the win comes with the 85th safe cell revealed.
        /// </summary>
        private void UncoverSquare(object sender, MouseEventArgs e)

        {
            var square = GetHexagon((Polygon)sender);
            if (square.ContainsMine && !square.Flagged && !_gameover)
            {
                square.Shape.Fill = _mineBrush; // Hit a mine!
                square.Click();
                _gameover = true;
                _parentWindow.Lose_Game();
            }
            else if (!square.Flagged && !square.Clicked && !_gameover)
            {
                AdjMines(square);

                var unclicked = _board.FindAll(s => !s.Clicked);
                if (unclicked.Count == _numMines)
                {
                    _gameover = true;
                    _parentWindow.Win_Game();
                }
            }
        }

        /// <summary>
        /// A right click toggles a flag on an unrevealed cell. Flagging a mined cell lowers
        /// _numMinesRemaining, and reaching zero reports a win; removing that flag raises the count
        /// again. The text box shows flags left against the total, so 10 mines and 3 flags gives
        /// "7/10".
        /// </summary>
        void MarkSquare(object sender, MouseEventArgs e)
        {
            var square = GetHexagon((Polygon)sender);
            if (!square.Clicked && !square.Flagged && !_gameover)
            {
                square.Shape.Fill = _flagBrush;
                square.Flag(true);
                _numFlags++;
                if (square.ContainsMine)
                {
                    _numMinesRemaining--;
                }
                if (_numMinesRemaining == 0)
                {
                    _parentWindow.Win_Game();
                    _gameover = true;
                }
                _parentWindow.textBox1.Text = (_numMines - _numFlags) + "/" + _numMines;
            }
            else if (!square.Clicked && square.Flagged && !_gameover)
            {
                square.Shape.Fill = _squareBrush;
                square.Flag(false);
                _numFlags--;
                if (square.ContainsMine)
                    _numMinesRemaining++;
                _parentWindow.textBox1.Text = (_numMines - _numFlags) + "/" + _numMines;
            }
        }

        /// <summary>
        /// Reveals outward, breadth first, from a zero-count cell. areaList serves as both the
        /// visited list and the queue, and the loop rereads Count on each pass so that cells
        /// appended during the loop are processed too. Every unflagged, unrevealed neighbour is
        /// revealed: zero-count neighbours are queued to spread further, while numbered ones only
        /// show their count. Marking a cell Clicked before queuing keeps it from being added twice,
        /// and since a queued cell has no mined neighbours, the flood never uncovers a mine.
        /// </summary>
        private void ClearArea(Hexagon originSquare)
        {
            var areaList = new List<Hexagon> { originSquare };
            originSquare.Click();
            originSquare.Shape.Fill = _emptyBrush;

            for (int i = 0; i < areaList.Count; i++)
            {
                var xindex = areaList[i].HorizontalIndex;
                var yindex = areaList[i].VerticalIndex;
                var hex = GetHexagon(xindex, yindex - 1);
                if (hex != null && !hex.Flagged)
                {
                    if (hex.AdjacentMines == 0 && !hex.Clicked)
                    {
                        hex.Click();
                        hex.Shape.Fill = _emptyBrush;
                        areaList.Add(hex);
                    }
                    else if (!hex.Clicked)
                    {
                        hex.Click();
                        AdjMines(hex);
                    }
                }

                hex = GetHexagon(xindex, yindex + 1);
                if (hex != null && !hex.Flagged)
                {
                    if (hex.AdjacentMines == 0 && !hex.Clicked)
                    {
                        hex.Click();
                        hex.Shape.Fill = _emptyBrush;
                        areaList.Add(hex);
                    }
                    else if (!hex.Clicked)
                    {
                        hex.Click();
                        AdjMines(hex);
                    }
                }

                hex = GetHexagon(xindex - 1, yindex);
                if (hex != null && !hex.Flagged)
                {
                    if (hex.AdjacentMines == 0 && !hex.Clicked)
                    {
                        hex.Click();
                        hex.Shape.Fill = _emptyBrush;
                        areaList.Add(hex);
                    }
                    else if (!hex.Clicked)
                    {
                        hex.Click();
                        AdjMines(hex);
                    }
                }

                hex = GetHexagon(xindex + 1, yindex);
                if (hex != null && !hex.Flagged)
                {
                    if (hex.AdjacentMines == 0 && !hex.Clicked)
                    {
                        hex.Click();
                        hex.Shape.Fill = _emptyBrush;
                        areaList.Add(hex);
                    }
                    else if (!hex.Clicked)
                    {
                        hex.Click();
                        AdjMines(hex);
                    }
                }
                // Because of the hexagon arrangement some pass "downwards" at different x indexes
                if (areaList[i].HorizontalIndex % 2 != 0)
                {
                    // yindex is changed in place, so both diagonal lookups below use the shifted
                    // row, matching the odd-column rule in AddNumbering.
                    yindex = yindex - 1;

                    hex = GetHexagon(xindex - 1, yindex);
                    if (hex != null && !hex.Flagged)
                    {
                        if (hex.AdjacentMines == 0 && !hex.Clicked)
                        {
                            hex.Click();
                            hex.Shape.Fill = _emptyBrush;
                            areaList.Add(hex);
                        }
                        else if (!hex.Clicked)
                        {
                            hex.Click();
                            AdjMines(hex);
                        }
                    }

                    hex = GetHexagon(xindex + 1, yindex);
                    if (hex != null && !hex.Flagged)
                    {
                        if (hex.AdjacentMines == 0 && !hex.Clicked)
                        {
                            hex.Click();
                            hex.Shape.Fill = _emptyBrush;
                            areaList.Add(hex);
                        }
                        else if (!hex.Clicked)
                        {
                            hex.Click();
                            AdjMines(hex);
                        }
                    }
                }
                else
                {
                    yindex = yindex + 1;

                    hex = GetHexagon(xindex - 1, yindex);
                    if (hex != null && !hex.Flagged)
                    {
                        if (hex.AdjacentMines == 0 && !hex.Clicked)
                        {
                            hex.Click();
                            hex.Shape.Fill = _emptyBrush;
                            areaList.Add(hex);
                        }
                        else if (!hex.Clicked)
                        {
                            hex.Click();
                            AdjMines(hex);
                        }
                    }

                    hex = GetHexagon(xindex + 1, yindex);
                    if (hex != null && !hex.Flagged)
                    {
                        if (hex.AdjacentMines == 0 && !hex.Clicked)
                        {
                            hex.Click();
                            hex.Shape.Fill = _emptyBrush;
                            areaList.Add(hex);
                        }
                        else if (!hex.Clicked)
                        {
                            hex.Click();
                            AdjMines(hex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Searches the whole board linearly and returns null when the indexes fall outside it,
        /// which ClearArea checks before each use.
        /// </summary>
        private Hexagon GetHexagon(int xIndex, int yIndex)
        {
            return _board.Find(s => s.HorizontalIndex == xIndex && s.VerticalIndex == yIndex);
        }

        /// <summary>
        /// Maps a clicked polygon back to its cell by reference, using the Shape set in DrawBoard.
        /// </summary>
        private Hexagon GetHexagon(Polygon hex)
        {
            return _board.Find(s => s.Shape == hex);
        }

        /// <summary>
        /// Reveals a cell by painting the image for its neighbour count. A zero count also calls
        /// ClearArea to open the surrounding area.
        /// </summary>
        private void AdjMines(Hexagon hexagon)
        {
            switch (hexagon.AdjacentMines)
            {
                case 0:
                    hexagon.Shape.Fill = _emptyBrush;
                    hexagon.Click();
                    ClearArea(hexagon);
                    break;

                case 1:
                    hexagon.Shape.Fill = _nearBrush1;
                    hexagon.Click();
                    break;

                case 2:
                    hexagon.Shape.Fill = _nearBrush2;
                    hexagon.Click();
                    break;

                case 3:
                    hexagon.Shape.Fill = _nearBrush3;
                    hexagon.Click();
                    break;

                case 4:
                    hexagon.Shape.Fill = _nearBrush4;
                    hexagon.Click();
                    break;

                case 5:
                    hexagon.Shape.Fill = _nearBrush5;
                    hexagon.Click();
                    break;

                case 6:
                    hexagon.Shape.Fill = _nearBrush6;
                    hexagon.Click();
                    break;

                case 7:
                    hexagon.Shape.Fill = _nearBrush7;
                    hexagon.Click();
                    break;

                case 8:
                    hexagon.Shape.Fill = _nearBrush8;
                    hexagon.Click();
                    break;
            }
        }
    }
}
