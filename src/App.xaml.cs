namespace norlerix {
    /// <summary>
    /// Starts the program with the main window (App.xaml).
    /// </summary>
    public partial class App : System.Windows.Application {
    }
}
