using System;
using System.IO;

namespace norlerix.functions {
    /// <summary>
    /// Deletes the simulator's compiled shader cache, so that it rebuilds it with the new cloud
    /// shader.
    /// </summary>
    class deleteshaders {
        /// <summary>
        /// Takes the simulator whose Run flag MainWindow honours. A cache that is not there is no
        /// error.
        /// </summary>
        public void deleteShaders() {
            string strSim = globalsettings.RunFSX ? "Microsoft\\FSX" : globalsettings.RunP3D ? "Lockheed Martin\\Prepar3D" : globalsettings.RunP3D2 ? "Lockheed Martin\\Prepar3D v2" : globalsettings.RunP3D3 ? "Lockheed Martin\\Prepar3D v3" : null;
            if (strSim == null) {
                return;
            }
            string strCache = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), strSim, "Shaders");
            if (Directory.Exists(strCache)) {
                Directory.Delete(strCache, true);
            }
        }
    }
}
