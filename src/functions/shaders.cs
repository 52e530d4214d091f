using System.IO;

namespace norlerix.functions {
    /// <summary>
    /// Writes the program's cloud shader (Cloud.fx in the program folder) as the simulator's.
    /// </summary>
    class shaders {
        public void readwriteCloudShader() {
            File.WriteAllText(Path.Combine(globalsettings.Folder, "ShadersHLSL\\Cloud.fx"), File.ReadAllText(new folder().getFolder() + "\\Cloud.fx"));
        }
    }
}
