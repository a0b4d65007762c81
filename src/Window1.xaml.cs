/*
 * Options dialog that collects board width, height and mine count, prefilled with the previous
 * values. When the button is clicked, it stores the parsed values on the parent MainWindow and
 * starts the game type chosen by the radio buttons. It then re-enables the parent and closes
 * itself.
 */
namespace SweepTheWpf {
    
    public partial class Window1 : System.Windows.Window {
        
        private MainWindow _parent;
        
        public Window1(object parent, int prevWidth, int prevHeight, int prevMines) {
            this.InitializeComponent();
            _parent = (MainWindow)parent;
            this.textBox1.Text = System.Convert.ToString(prevWidth);
            this.textBox2.Text = System.Convert.ToString(prevHeight);
            this.textBox3.Text = System.Convert.ToString(prevMines);
        }
        
        private void Button1Click(object sender, System.Windows.RoutedEventArgs e) {
            // Convert.ToInt32 throws on text that is not numeric. A failure on a later box leaves
            // the earlier fields already updated, and no game is started.
            this._parent.GameWidth = System.Convert.ToInt32(this.textBox1.Text);
            this._parent.GameHeight = System.Convert.ToInt32(this.textBox2.Text);
            this._parent.NumMines = System.Convert.ToInt32(this.textBox3.Text);
            if (this.radioButton1.IsChecked == true) {
                this._parent.RunTriangleGame();
            }
            else {
                if (this.radioButton2.IsChecked == true) {
                    this._parent.RunSquareGame();
                }
                else {
                    if (this.radioButton3.IsChecked == true) {
                    }
                    else {
                        if (this.radioButton4.IsChecked == true) {
                            this._parent.RunHexagonGame();
                        }
                    }
                }
            }
            this._parent.IsEnabled = true;
            this.Close();
        }
    }
}
