/*
 * Passes the close and minimise clicks on as events and leaves the window handling to the host.
 */
using System;
using System.Windows;

namespace norlerix.controls {
    /// <summary>
    /// Close and minimise buttons.
    /// </summary>
    public partial class titlebar : System.Windows.Controls.UserControl {
        public event EventHandler GoClose;
        public event EventHandler GoMin;

        public titlebar() {
            InitializeComponent();
        }
        /// <summary>
        /// With no handler attached, the click does nothing.
        /// </summary>
        private void cmdClose_Click(object sender, RoutedEventArgs e) {
            GoClose?.Invoke(this, EventArgs.Empty);
        }
        private void cmdMin_Click(object sender, RoutedEventArgs e) {
            GoMin?.Invoke(this, EventArgs.Empty);
        }
    }
}
