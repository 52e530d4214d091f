using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows;
using norlerix.functions;
using norlerix.objects;

namespace norlerix.controls {
    /// <summary>
    /// Lists the texture sets of a category and raises GoInstall for the chosen one.
    /// </summary>
    public partial class selection : System.Windows.Controls.UserControl {
        public event EventHandler GoInstall;
        public string Category { get; set; }
        /// <summary>
        /// The chosen set's folder name.
        /// </summary>
        public string Selected { get { return lstSets.SelectedItem as string; } }

        public selection() {
            InitializeComponent();
        }
        /// <summary>
        /// Lists the numbered folders under the program folder's rexfolder for Category.
        /// </summary>
        public void loadData() {
            lstSets.Items.Clear();
            using (var db = new database()) {
                var myRows = db.readDataView("select rexfolder from tlkpFileStructures where filekey = @cat", new SQLiteParameter("@cat", Category));
                if (myRows.Count == 0) {
                    return;
                }
                string strDir = new folder().getFolder() + "\\" + myRows[0]["rexfolder"];
                if (!Directory.Exists(strDir)) {
                    return;
                }
                int intNum;
                foreach (string strSet in Directory.GetDirectories(strDir).Select(Path.GetFileName).Where(s => int.TryParse(s, out intNum)).OrderBy(s => int.Parse(s))) {
                    lstSets.Items.Add(strSet);
                }
            }
        }
        private void cmdGo_Click(object sender, RoutedEventArgs e) {
            GoInstall?.Invoke(this, EventArgs.Empty);
        }
    }
}
