/*
 * Launches a simulator program from globalsettings.Folder, which must already be set.
 */
using System.Diagnostics;
using System.IO;

namespace norlerix.functions {
    /// <summary>
    /// Starts the simulator's program in globalsettings.Folder.
    /// </summary>
    class startapplication {
        public void startFSX() {
            start("fsx.exe");
        }
        /// <summary>
        /// The last three versions all launch the same file name, so only Folder decides which of
        /// them runs.
        /// </summary>
        public void startP3D() {
            start("Prepar3D.exe");
        }
        public void startP3D2() {
            start("Prepar3D.exe");
        }
        public void startP3D3() {
            start("Prepar3D.exe");
        }
        private void start(string strExe) {
            Process.Start(Path.Combine(globalsettings.Folder, strExe));
        }
    }
}
