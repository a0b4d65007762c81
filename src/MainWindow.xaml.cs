/*
 * Hosts the game canvas and coordinates play. On load it opens a Window1 options dialog seeded
 * with the current width, height and mine count. That dialog writes the chosen values back into
 * the public fields and calls one Run*Game method. Each such method clears canvas1, builds and
 * initializes a new board object, draws it, and resizes the window around it. Game objects report
 * the outcome back through Win_Game and Lose_Game.
 */
namespace SweepTheWpf {
    
    public partial class MainWindow : System.Windows.Window {
        
        private Window1 _newGame;
        
        public int GameWidth = 10;
        
        public int GameHeight = 10;
        
        public int NumMines = 10;
        
        public MainWindow() {
            this.InitializeComponent();
        }
        
        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e) {
            this.IsEnabled = true;
            _newGame = new Window1(this, GameWidth, GameHeight, NumMines);
            _newGame.Show();
        }
        
        public void Win_Game() {
            System.Windows.MessageBox.Show("Congratulations", "");
        }
        
        public void Lose_Game() {
            System.Windows.MessageBox.Show("Game Over", "");
        }
        
        public void RunTriangleGame() {
            ClearExisting();
            TriangleGame newGame = new TriangleGame();
            newGame.Initialize(GameWidth, GameHeight, NumMines);
            newGame.DrawBoard(this);
            ResizeWindow(18);
        }
        
        public void RunSquareGame() {
            ClearExisting();
            SquareGame newGame = new SquareGame();
            newGame.Initialize(GameWidth, GameHeight, NumMines);
            newGame.DrawBoard(this);
            ResizeWindow(20);
        }
        
        public void RunHexagonGame() {
            ClearExisting();
            HexagonGame newGame = new HexagonGame();
            newGame.Initialize(GameWidth, GameHeight, NumMines);
            newGame.DrawBoard(this);
            ResizeWindow(20);
        }
        
        /// <summary>
        /// Width always uses 20 px per column, while height uses the caller's tile height. Example:
        /// a 10x10 square board gives a 245x225 canvas, below the 255 minimum, so the window
        /// becomes 255 wide and 310 high.
        /// </summary>
        private void ResizeWindow(int tileHeight) {
            this.canvas1.Width = ((20 * GameWidth) 
                        + 45);
            this.canvas1.Height = ((tileHeight * GameHeight) 
                        + 25);
            if (this.canvas1.Width < 255) {
                this.stackPanel1.Width = 255;
                this.Width = 255;
            }
            else {
                this.stackPanel1.Width = this.canvas1.Width;
                this.Width = this.canvas1.Width;
            }
            this.stackPanel1.Height = (this.canvas1.Height + 56);
            this.Height = (this.canvas1.Height + 85);
        }
        
        private void ExitGame(object sender, System.EventArgs e) {
            _newGame.Close();
            this.Close();
        }
        
        private void NewGame(object sender, System.EventArgs e) {
            _newGame = new Window1(this, GameWidth, GameHeight, NumMines);
            // The main window stays disabled until the dialog's button handler sets IsEnabled back
            // to true.
            this.IsEnabled = false;
            _newGame.Show();
        }
        
        private void ClearExisting() {
            this.canvas1.Children.Clear();
        }
    }
}
