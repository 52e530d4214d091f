namespace norlerix.controls {
    /// <summary>
    /// Borderless window shown while the program starts; MainWindow closes it.
    /// </summary>
    public partial class splashcloud : System.Windows.Window {
        public splashcloud() {
            InitializeComponent();
        }
    }
}
