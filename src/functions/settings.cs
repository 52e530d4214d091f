using System;
using System.Data;
using norlerix.objects;

namespace norlerix.functions {
    /// <summary>
    /// Loads the options from the settings row and finds the installed simulators.
    /// </summary>
    class settings {
        private errorhandling myErr;
        private searchapplication myApp;

        public void loadSettings() {
            try {
                using (var db = new database()) {
                    DataRowView myRow = db.readDataView("select * from tblSettings")[0];
                    globalsettings.InitialSetup = Convert.ToBoolean(myRow["initialsetup"]);
                    globalsettings.EnableLog = Convert.ToBoolean(myRow["enablelog"]);
                    globalsettings.EnableDXT5 = Convert.ToBoolean(myRow["enabledxt5"]);
                    globalsettings.EnableHDR = Convert.ToBoolean(myRow["enablehdr"]);
                }
            } catch (Exception ex) {
                myErr = new errorhandling();
                myErr.errorHandling("settings.loadSettings() - " + ex.ToString());
            }
            myApp = new searchapplication();
            string[] strPaths = { myApp.getFSXPath(), myApp.getFSXSEPath(), myApp.getP3DPath(), myApp.getP3D2Path(), myApp.getP3D3Path() };
            globalsettings.RunFSX = strPaths[0] != "" || strPaths[1] != "";
            globalsettings.RunP3D = strPaths[2] != "";
            globalsettings.RunP3D2 = strPaths[3] != "";
            globalsettings.RunP3D3 = strPaths[4] != "";
            // The first simulator found, in the order MainWindow honours the Run flags. AppPath
            // closes with a separator, so the program file is Folder followed by its name.
            globalsettings.Folder = Array.Find(strPaths, s => s != "") ?? "";
            if (globalsettings.Folder != "") {
                myApp.getSimVersion(globalsettings.Folder + (globalsettings.RunFSX ? "fsx.exe" : "Prepar3D.exe"));
            }
        }
    }
}
