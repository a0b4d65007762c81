/*
 * Runs one square-grid minesweeper game on MainWindow's canvas. Initialize must come first: it
 * builds the cell list, places mines at random, counts each cell's neighbouring mines and loads
 * the tile images. DrawBoard then creates one 20 px Rectangle per cell and wires the mouse
 * handlers. Left clicks reveal cells through AdjMines, and a zero cell opens a region through
 * ClearArea. Right clicks toggle flags and update the counter in textBox1. Once a win or loss is
 * reported, _gameover makes every later click do nothing.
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
	class SquareGame
	{
		private readonly Random _random = new Random();
		/// <summary>
		/// Cells are stored column by column, but every lookup is a linear Find by indices or by
		/// Shape, so no code depends on that order.
		/// </summary>
		private readonly List<Square> _board = new List<Square>();
		private int _gameWidth;
		private int _gameHeight;
		private int _numMines;
		/// <summary>
		/// Counts mines that are not yet flagged; _numFlags counts every flag, and the counter text
		/// uses that.
		/// </summary>
		private int _numMinesRemaining;
		private int _numFlags;
		private bool _gameover;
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
		private MainWindow _parentWindow;

		/// <summary>
		/// LoadBoard must run before AddMines and AddNumbering, because both look cells up in
		/// _board. MainWindow creates a fresh instance for each game, so the list is filled only
		/// once.
		/// </summary>
		public void Initialize(int gameWidth, int gameHeight, int numMines)
		{
			_gameWidth = gameWidth;
			_gameHeight = gameHeight;
			_numMines = numMines;
			_numMinesRemaining = numMines;
			_numFlags = 0;
			LoadBoard();
			AddMines();
			AddNumbering();
			CreateBrushes();
		}

		private void CreateBrushes()
		{
			_mineBrush = new ImageBrush { ImageSource = new BitmapImage(new Uri("Resources\\square_hit.png", UriKind.Relative)) };
			_squareBrush = new ImageBrush { ImageSource = new BitmapImage(new Uri("Resources\\square.png", UriKind.Relative)) };
			_emptyBrush = new ImageBrush { ImageSource = new BitmapImage(new Uri("Resources\\square_empty.png", UriKind.Relative)) };
			_nearBrush1 = new ImageBrush { ImageSource = new BitmapImage(new Uri("Resources\\square_one.png", UriKind.Relative)) };
			_nearBrush2 = new ImageBrush { ImageSource = new BitmapImage(new Uri("Resources\\square_two.png", UriKind.Relative)) };
			_nearBrush3 = new ImageBrush { ImageSource = new BitmapImage(new Uri("Resources\\square_three.png", UriKind.Relative)) };
			_nearBrush4 = new ImageBrush { ImageSource = new BitmapImage(new Uri("Resources\\square_four.png", UriKind.Relative)) };
			_nearBrush5 = new ImageBrush { ImageSource = new BitmapImage(new Uri("Resources\\square_five.png", UriKind.Relative)) };
			_nearBrush6 = new ImageBrush { ImageSource = new BitmapImage(new Uri("Resources\\square_six.png", UriKind.Relative)) };
			_nearBrush7 = new ImageBrush { ImageSource = new BitmapImage(new Uri("Resources\\square_seven.png", UriKind.Relative)) };
			_nearBrush8 = new ImageBrush { ImageSource = new BitmapImage(new Uri("Resources\\square_eight.png", UriKind.Relative)) };
			_flagBrush = new ImageBrush { ImageSource = new BitmapImage(new Uri("Resources\\square_Flag.png", UriKind.Relative)) };
		}

		private void LoadBoard()
		{
			for (int i = 0; i < _gameWidth; i++)
			{
				for (int j = 0; j < _gameHeight; j++)
				{
					var square = new Square();
					square.Initialize(i, j, false);
					_board.Add(square);
				}
			}
		}

		/// <summary>
		/// A draw that lands on a cell that already has a mine is retried by decrementing i, so
		/// exactly _numMines distinct cells get mines. The loop can only end if _numMines is at
		/// most width*height.
		/// </summary>
		private void AddMines()
		{
			for (int i = 0; i < _numMines; i++)
			{
				int x = _random.Next(_gameWidth);
				int y = _random.Next(_gameHeight);
				var square = _board.Find(s => s.HorizontalIndex == x && s.VerticalIndex == y);
				if (!square.ContainsMine)
				{
					square.AddMine();
				}
				else
				{
					i--;
				}
			}
		}

		/// <summary>
		/// Works outward from each mine, adding one to each of its up to eight neighbours. Find
		/// returns null off the board, so those entries are filtered out. Example: a mine at (0,0)
		/// reaches only (1,0), (0,1) and (1,1).
		/// </summary>
		private void AddNumbering()
		{
			var mineSquares = _board.FindAll(s => s.ContainsMine);
			foreach (var square in mineSquares)
			{
				var adjSquares = new List<Square>();
				adjSquares.Add(_board.Find(s => s.HorizontalIndex == square.HorizontalIndex - 1 && s.VerticalIndex == square.VerticalIndex - 1));
				adjSquares.Add(_board.Find(s => s.HorizontalIndex == square.HorizontalIndex && s.VerticalIndex == square.VerticalIndex - 1));
				adjSquares.Add(_board.Find(s => s.HorizontalIndex == square.HorizontalIndex + 1 && s.VerticalIndex == square.VerticalIndex - 1));
				adjSquares.Add(_board.Find(s => s.HorizontalIndex == square.HorizontalIndex - 1 && s.VerticalIndex == square.VerticalIndex));
				adjSquares.Add(_board.Find(s => s.HorizontalIndex == square.HorizontalIndex + 1 && s.VerticalIndex == square.VerticalIndex));
				adjSquares.Add(_board.Find(s => s.HorizontalIndex == square.HorizontalIndex - 1 && s.VerticalIndex == square.VerticalIndex + 1));
				adjSquares.Add(_board.Find(s => s.HorizontalIndex == square.HorizontalIndex && s.VerticalIndex == square.VerticalIndex + 1));
				adjSquares.Add(_board.Find(s => s.HorizontalIndex == square.HorizontalIndex + 1 && s.VerticalIndex == square.VerticalIndex + 1));

				foreach (var tSquare in adjSquares.Where(tSquare => tSquare != null))
				{
					tSquare.AddAdjacentMine();
				}
			}
		}

		/// <summary>
		/// The sender is cast to MainWindow. Cell (i, j) is drawn at left i*20+20 and top j*20+20,
		/// so a 10x10 board spans 20 to 220 px on each axis.
		/// </summary>
		public void DrawBoard(object sender)
		{
			_parentWindow = (MainWindow)sender;
			for (int i = 0; i < _gameWidth; i++)
			{
				for (int j = 0; j < _gameHeight; j++)
				{
					var rectangle = new Rectangle
					{
						Width = 20,
						Height = 20,
						Stroke = Brushes.Black,
						Fill = _squareBrush,
						HorizontalAlignment = HorizontalAlignment.Left,
						VerticalAlignment = VerticalAlignment.Top
					};
					Canvas.SetTop(rectangle, j * 20 + 20);
					Canvas.SetLeft(rectangle, i * 20 + 20);
					rectangle.MouseLeftButtonUp += UncoverSquare;
					rectangle.MouseRightButtonUp += MarkSquare;

					// Linking the Rectangle to its Square lets the mouse handlers map the clicked
					// shape back to the cell.
					var square = _board.Find(s => s.HorizontalIndex == i && s.VerticalIndex == j);
					square.SetSquare(rectangle);
					_parentWindow.canvas1.Children.Add(rectangle);
				}
			}
		}

		/// <summary>
		/// Left clicks on flagged cells are ignored. An unflagged mine loses the game; any other
		/// unrevealed cell is revealed through AdjMines. The game is won when the number of
		/// unclicked cells equals the mine count, e.g. 90 clicked cells on a 10x10 board with 10
		/// mines.
		/// </summary>
		private void UncoverSquare(object sender, MouseEventArgs e)
		{
			var square = GetSquare((Rectangle)sender);

			if (square.ContainsMine && !square.Flagged && !_gameover)
			{
				square.Shape.Fill = _mineBrush;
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
		/// Right clicks toggle the flag on an unrevealed cell. _numMinesRemaining moves only for
		/// flags placed on real mines, and a win is declared when it reaches zero. The counter
		/// shows mines minus flags, e.g. "7/10" after 3 flags.
		/// </summary>
		private void MarkSquare(object sender, MouseEventArgs e)
		{
			var square = GetSquare((Rectangle)sender);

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

				_parentWindow.textBox1.Text = _numMines - _numFlags + "/" + _numMines;
			}
			else if (!square.Clicked && square.Flagged && !_gameover)
			{
				square.Shape.Fill = _squareBrush;
				square.Flag(false);
				_numFlags--;
				if (square.ContainsMine)
				{
					_numMinesRemaining++;
				}

				_parentWindow.textBox1.Text = _numMines - _numFlags + "/" + _numMines;
			}
		}

		/// <summary>
		/// clearedSquares doubles as a work queue: Count is reread on each pass, so zero cells
		/// appended during a scan are also expanded. From each queued cell the code walks outward
		/// in eight straight lines, clicking, painting and queuing unclicked zero cells. Zero cells
		/// that are already clicked are passed over without ending the walk.
		/// </summary>
		private void ClearArea(Square originSquare)
		{
			var clearedSquares = new List<Square> { originSquare };
			originSquare.Click();

			originSquare.Shape.Fill = _emptyBrush;

			for (int i = 0; i < clearedSquares.Count; i++)
			{
				int j = clearedSquares[i].HorizontalIndex, k = clearedSquares[i].VerticalIndex;
				for (int l = (j - 1); l >= 0; l--)
				{
					var square = GetSquare(l, k);
					if (square.AdjacentMines == 0 && !square.Clicked)
					{
						square.Click();
						square.Shape.Fill = _emptyBrush;
						clearedSquares.Add(square);
					}
					else if (square.AdjacentMines != 0)
					{
						// A numbered cell bounds the walk. It is revealed through AdjMines but
						// never queued, so the region does not spread past it.
						square.Click();
						AdjMines(square);
						break;
					}
				}
				for (int l = (j + 1); l < _gameWidth; l++)
				{
					var square = GetSquare(l, k);
					if (square.AdjacentMines == 0 && !square.Clicked)
					{
						square.Click();
						square.Shape.Fill = _emptyBrush;
						clearedSquares.Add(square);
					}
					else if (square.AdjacentMines != 0)
					{
						square.Click();
						AdjMines(square);
						break;
					}
				}
				for (int l = (k - 1); l >= 0; l--)
				{
					var square = GetSquare(j, l);
					if (square.AdjacentMines == 0 && !square.Clicked)
					{
						square.Click();
						square.Shape.Fill = _emptyBrush;
						clearedSquares.Add(square);
					}
					else if (square.AdjacentMines != 0)
					{
						square.Click();
						AdjMines(square);
						break;
					}
				}
				for (int l = (k + 1); l < _gameHeight; l++)
				{
					var square = GetSquare(j, l);
					if (square.AdjacentMines == 0 && !square.Clicked)
					{
						square.Click();
						square.Shape.Fill = _emptyBrush;
						clearedSquares.Add(square);
					}
					else if (square.AdjacentMines != 0)
					{
						square.Click();
						AdjMines(square);
						break;
					}
				}
				// A diagonal walk stops when either index leaves the board. Example: from (8,8) on
				// a 10x10 board, the down-right walk checks only (9,9).
				for (int l = (k + 1), n = (j + 1); l < _gameHeight && n < _gameWidth; l++, n++)
				{
					var square = GetSquare(n, l);
					if (square.AdjacentMines == 0 && !square.Clicked)
					{
						square.Click();
						square.Shape.Fill = _emptyBrush;
						clearedSquares.Add(square);
					}
					else if (square.AdjacentMines != 0)
					{
						square.Click();
						AdjMines(square);
						break;
					}
				}
				for (int l = (k - 1), n = (j - 1); l >= 0 && n >= 0; l--, n--)
				{
					var square = GetSquare(n, l);
					if (square.AdjacentMines == 0 && !square.Clicked)
					{
						square.Click();
						square.Shape.Fill = _emptyBrush;
						clearedSquares.Add(square);
					}
					else if (square.AdjacentMines != 0)
					{
						square.Click();
						AdjMines(square);
						break;
					}
				}
				for (int l = (k - 1), n = (j + 1); l >= 0 && n < _gameWidth; l--, n++)
				{
					var square = GetSquare(n, l);
					if (square.AdjacentMines == 0 && !square.Clicked)
					{
						square.Click();
						square.Shape.Fill = _emptyBrush;
						clearedSquares.Add(square);
					}
					else if (square.AdjacentMines != 0)
					{
						square.Click();
						AdjMines(square);
						break;
					}
				}
				for (int l = (k + 1), n = (j - 1); l < _gameHeight && n >= 0; l++, n--)
				{
					var square = GetSquare(n, l);
					if (square.AdjacentMines == 0 && !square.Clicked)
					{
						square.Click();
						square.Shape.Fill = _emptyBrush;
						clearedSquares.Add(square);
					}
					else if (square.AdjacentMines != 0)
					{
						square.Click();
						AdjMines(square);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Linear search over every cell; off-board indices give null, but the bounded loops in
		/// ClearArea never ask for them.
		/// </summary>
		private Square GetSquare(int xIndex, int yIndex)
		{
			return _board.Find(s => s.HorizontalIndex == xIndex && s.VerticalIndex == yIndex);
		}

		private Square GetSquare(Rectangle rect)
		{
			return _board.Find(s => s.Shape == rect);
		}

		/// <summary>
		/// A count of 1 to 8 paints the matching number image and marks the cell clicked, while 0
		/// passes the cell to ClearArea. ClearArea calls back here only for nonzero cells, so the
		/// recursion never goes deeper than one level.
		/// </summary>
		private void AdjMines(Square square)
		{
			switch (square.AdjacentMines)
			{
				case 0:
					ClearArea(square);
					break;

				case 1:
					square.Shape.Fill = _nearBrush1;
					square.Click();

					break;

				case 2:
					square.Shape.Fill = _nearBrush2;
					square.Click();

					break;

				case 3:
					square.Shape.Fill = _nearBrush3;
					square.Click();

					break;

				case 4:
					square.Shape.Fill = _nearBrush4;
					square.Click();

					break;

				case 5:
					square.Shape.Fill = _nearBrush5;
					square.Click();

					break;

				case 6:
					square.Shape.Fill = _nearBrush6;
					square.Click();

					break;

				case 7:
					square.Shape.Fill = _nearBrush7;
					square.Click();

					break;

				case 8:
					square.Shape.Fill = _nearBrush8;
					square.Click();

					break;
				default:
					break;
			}
		}
	}
}
