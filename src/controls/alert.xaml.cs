/*
 * A message panel with a header and a set of parts that the host switches on and off. The host
 * writes the text and visibility through write-only properties, reads the typed beta code back,
 * and learns of a button press through GoOK or GoCancel.
 */
using System;
using System.Windows;

namespace norlerix.controls {
    /// <summary>
    /// A message with its header, optional parts and OK and Cancel buttons.
    /// </summary>
    public partial class alert : System.Windows.Controls.UserControl {
        /// <summary>
        /// Raised on OK; if no handler is attached, the click does nothing.
        /// </summary>
        public event EventHandler GoOK;
        public event EventHandler GoCancel;

        public alert() {
            InitializeComponent();
        }
        /// <summary>
        /// The setters write straight into the named XAML elements, so they work only after
        /// InitializeComponent has run in the constructor.
        /// </summary>
        public string Header { set { lblHeader.Text = value; } }
        public string Message { set { lblMessage.Text = value; } }
        public double MessageFont { set { lblMessage.FontSize = value; } }
        public bool ShowProgressBar { set { show(prgBar, value); } }
        public bool ShowCancelButton { set { show(cmdCancel, value); } }
        public bool ShowOKButton { set { show(cmdOK, value); } }
        public bool ShowWarning { set { show(lblWarning, value); } }
        public bool ShowBetaCode { set { show(txtBetaCode, value); } }
        /// <summary>
        /// The beta code typed in.
        /// </summary>
        public string BetaCode { get { return txtBetaCode.Text; } }

        /// <summary>
        /// Collapsed, unlike Hidden, frees the part's layout space.
        /// </summary>
        private static void show(UIElement myPart, bool bShow) {
            myPart.Visibility = bShow ? Visibility.Visible : Visibility.Collapsed;
        }
        private void cmdOK_Click(object sender, RoutedEventArgs e) {
            GoOK?.Invoke(this, EventArgs.Empty);
        }
        private void cmdCancel_Click(object sender, RoutedEventArgs e) {
            GoCancel?.Invoke(this, EventArgs.Empty);
        }
    }
}
