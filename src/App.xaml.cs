namespace SweepTheWpf {
    
    public partial class App : System.Windows.Application {
    }
}
