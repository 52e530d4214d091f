/*
 * Shows how many files an install of the chosen set will copy, and hands the decision back to the
 * host through GoOK or GoCancel.
 */
using System;
using System.Windows;
using norlerix.functions;

namespace norlerix.controls {
    /// <summary>
    /// Tells what is about to be installed and asks to go on.
    /// </summary>
    public partial class dialog : System.Windows.Controls.UserControl {
        public event EventHandler GoOK;
        public event EventHandler GoCancel;

        public dialog() {
            InitializeComponent();
        }
        /// <summary>
        /// Call this after globalsettings.Category and Selected are set, since both the count and
        /// the message read them at call time.
        /// </summary>
        public void loadData() {
            // The count comes from install, the same class whose installIndividualFiles does the
            // copying.
            int intFiles = new install().installIndividualFileCount(globalsettings.Category, globalsettings.Selected);
            lblMessage.Text = "You are about to install " + globalsettings.Category + " set " + globalsettings.Selected + " (" + intFiles + " files).  Click OK to continue.";
        }
        private void cmdOK_Click(object sender, RoutedEventArgs e) {
            GoOK?.Invoke(this, EventArgs.Empty);
        }
        private void cmdCancel_Click(object sender, RoutedEventArgs e) {
            GoCancel?.Invoke(this, EventArgs.Empty);
        }
    }
}
