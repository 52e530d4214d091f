/*
 * Each test gets a new instance, so the constructor builds an empty simulator folder under the
 * temp path, points globalsettings at it as the first simulator and clears the error log, and
 * Dispose removes that folder and any set copied under the program folder. Tests call the
 * program's functions directly, seed the database rows, registry keys and files those functions
 * read, and then check the files, registry values and flags the functions leave behind.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using norlerix.functions;
using norlerix.objects;
using Xunit;

namespace norlerix.tests {
    /// <summary>
    /// Tests of the program's functions, run under Mono with MONO_IOMAP=all, in one class so
    /// that they share the program folder and globalsettings one at a time.
    /// </summary>
    public class ProgramTests : IDisposable {
        readonly string app = new folder().getFolder();
        /// <summary>
        /// A new name for each test, so leftovers from one run never meet the next.
        /// </summary>
        readonly string sim = Path.Combine(Path.GetTempPath(), "norlerix-sim-" + Guid.NewGuid().ToString("N"));
        readonly string errorLog;

        public ProgramTests() {
            errorLog = Path.Combine(app, "errorlog.txt");
            // Tests that assert the log is absent must see only errors from their own run;
            // deleting a log that is not there raises no error.
            File.Delete(errorLog);
            Directory.CreateDirectory(Path.Combine(sim, "Texture"));
            Directory.CreateDirectory(Path.Combine(sim, "ShadersHLSL"));
            // The trailing separator copies the form of an AppPath value, so code that appends
            // file names straight onto Folder lands inside sim.
            globalsettings.Folder = sim + "/";
            globalsettings.RunFSX = true;
            globalsettings.RunP3D = globalsettings.RunP3D2 = globalsettings.RunP3D3 = false;
        }

        public void Dispose() {
            Directory.Delete(sim, true);
            if (Directory.Exists(Path.Combine(app, "cumulus"))) {
                Directory.Delete(Path.Combine(app, "cumulus"), true);
            }
        }

        /// <summary>
        /// Creates an HKCU key (with AppPath when given) and returns the highest key it made, for
        /// the test to delete, or null when the key was there already.
        /// </summary>
        static string createKey(string key, string appPath = null) {
            string top = null;
            // Walks up from the key while each level is missing. For example, with "A\B\C" where
            // only "A" exists, top becomes "A\B\C", then "A\B", and the loop stops at "A".
            // Deleting "A\B" then removes everything that was made.
            for (string k = key; k != null && Registry.CurrentUser.OpenSubKey(k) == null; k = k.Contains("\\") ? k.Substring(0, k.LastIndexOf('\\')) : null) {
                top = k;
            }
            using (RegistryKey made = Registry.CurrentUser.CreateSubKey(key)) {
                if (appPath != null) {
                    made.SetValue("AppPath", appPath);
                }
            }
            // Null when the key already existed, since the loop body never ran.
            return top;
        }

        [Theory]
        [InlineData(false, false, "Cumulus FSX")]
        [InlineData(true, false, "Cumulus DXT5 FSX")]
        [InlineData(false, true, "Cumulus P3D")]
        public void InstallCopiesTheSetRefreshesTheShaderAndLogs(bool dxt5, bool hdr, string source) {
            globalsettings.EnableDXT5 = dxt5;
            globalsettings.EnableHDR = hdr;
            globalsettings.EnableLog = true;
            DataView rows;
            using (var db = new database()) {
                rows = db.readDataView("select * from tlkpFileStructures where filekey = 'cumulus'");
            }
            // Each copy of the set writes its own type name as the content, so reading an
            // installed file shows which source folder install chose.
            foreach (string type in new[] { "Cumulus FSX", "Cumulus DXT5 FSX", "Cumulus P3D" }) {
                string dir = Path.Combine(app, "cumulus", "7", type, "512");
                Directory.CreateDirectory(dir);
                foreach (DataRowView row in rows) {
                    File.WriteAllText(Path.Combine(dir, (string)row["filename"]), type);
                }
            }
            // Seeds the first simulator's shader cache with a file, so the test can confirm that
            // install removed the cache.
            string cache = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Microsoft", "FSX", "Shaders");
            Directory.CreateDirectory(cache);
            File.WriteAllText(Path.Combine(cache, "old.bin"), "old");
            var installer = new install();
            int hits = 0;
            installer.GoHit += (s, e) => hits++;

            installer.installIndividualFiles("cumulus", "7");

            // Install raises GoHit once per copied file, so the hit count must match both the
            // reported count and the number of rows.
            Assert.Equal(installer.installIndividualFileCount("cumulus", "7"), hits);
            Assert.Equal(rows.Count, hits);
            foreach (DataRowView row in rows) {
                Assert.Equal(source, File.ReadAllText(Path.Combine(sim, (string)row["folder"], (string)row["filename"])));
            }
            // The logged destination is Folder, then a backslash, then the row's folder, so the
            // trailing "/" from the constructor shows up in the text.
            Assert.Contains("COPIED TO: " + sim + "/\\" + rows[0]["folder"], File.ReadAllText(Path.Combine(app, "installlog.txt")));
            Assert.False(Directory.Exists(cache));
            Assert.Equal(File.ReadAllText(Path.Combine(app, "Cloud.fx")), File.ReadAllText(Path.Combine(sim, "ShadersHLSL", "Cloud.fx")));
            // A successful install must log no error at all.
            Assert.False(File.Exists(errorLog));
        }

        [Fact]
        public void InstallStopsAtAMissingSourceFileLogsTheErrorAndThrows() {
            globalsettings.EnableLog = true;
            var installer = new install();
            int hits = 0;
            installer.GoHit += (s, e) => hits++;

            // Set "404" has no source folder, so the first copy fails. The test then checks that
            // nothing was counted, no shader was written, the error was logged and the install log
            // was still started.
            Assert.ThrowsAny<IOException>(() => installer.installIndividualFiles("cumulus", "404"));

            Assert.Equal(0, hits);
            Assert.False(File.Exists(Path.Combine(sim, "ShadersHLSL", "Cloud.fx")));
            Assert.Contains("install.installIndividualFiles()", File.ReadAllText(errorLog));
            Assert.Contains("LOG DATE: ", File.ReadAllText(Path.Combine(app, "installlog.txt")));
        }

        [Fact]
        public void FileCountOfACategoryWithAQuoteIsZeroWithoutAnError() {
            // A single quote in the category must give a count of zero and must not leave an error
            // in the log.
            Assert.Equal(0, new install().installIndividualFileCount("O'Hare", "1"));
            Assert.False(File.Exists(errorLog));
        }

        /// <summary>
        /// Writes the settings row: initialsetup, enablelog, enabledxt5, enablehdr.
        /// </summary>
        void setOptions(bool[] options) {
            using (var connection = new SQLiteConnection("Data Source=" + Path.Combine(app, "norlerix.db"))) {
                connection.Open();
                // With no where clause, every row in tblSettings gets these values.
                var update = new SQLiteCommand("update tblSettings set initialsetup = @p0, enablelog = @p1, enabledxt5 = @p2, enablehdr = @p3", connection);
                for (int i = 0; i < 4; i++) {
                    update.Parameters.Add(new SQLiteParameter("@p" + i, options[i] ? 1 : 0));
                }
                update.ExecuteNonQuery();
            }
        }

        [Fact]
        public void LoadSettingsReadsTheSettingsRowAndFindsTheSimulators() {
            string steam = createKey(@"Software\Microsoft\Microsoft Games\Flight Simulator - Steam Edition\10.0", sim + "/");
            string p3d3 = createKey(@"Software\Lockheed Martin\Prepar3D v3", "/p3d3/");
            // These are the values the database ships with. The finally block restores them
            // whatever the assertions do.
            bool[] shipped = { true, true, false, false };
            try {
                // In one of the two rows, each option differs from each other one.
                foreach (bool[] options in new[] { new[] { true, false, true, false }, shipped }) {
                    setOptions(options);
                    // Clears the flags first, so the later asserts show what loadSettings set
                    // rather than what the constructor set.
                    globalsettings.RunFSX = false;
                    globalsettings.Folder = "";

                    new settings().loadSettings();

                    Assert.Equal(options, new[] { globalsettings.InitialSetup, globalsettings.EnableLog, globalsettings.EnableDXT5, globalsettings.EnableHDR });
                    Assert.True(globalsettings.RunFSX);
                    Assert.False(globalsettings.RunP3D || globalsettings.RunP3D2);
                    Assert.True(globalsettings.RunP3D3);
                    // Folder is the first non-empty path in the search order, here the
                    // second-edition key that holds sim plus "/".
                    Assert.Equal(sim + "/", globalsettings.Folder);
                }
            } finally {
                setOptions(shipped);
                Registry.CurrentUser.DeleteSubKeyTree(p3d3);
                Registry.CurrentUser.DeleteSubKeyTree(steam);
            }

            // With both keys deleted, every Run flag must come out false. This relies on no
            // simulator keys existing on the test machine.
            new settings().loadSettings();

            Assert.False(globalsettings.RunFSX || globalsettings.RunP3D || globalsettings.RunP3D2 || globalsettings.RunP3D3);
        }

        [Fact]
        public void RegisteringTheToolStoresItsFolderAndVersion() {
            // Software normally exists, so createKey returns null and the cleanup deletes only the
            // tool's own key tree.
            string top = createKey("Software") ?? @"Software\TELRETIA Game Studios";
            var search = new searchapplication();
            try {
                search.setTELRETIAPath();

                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\TELRETIA Game Studios\TELRETIA4 Soft Clouds")) {
                    Assert.Equal(app, key.GetValue("AppPath"));
                    Assert.Equal("4.3.2016.0928", key.GetValue("Version"));
                }
            } finally {
                Registry.CurrentUser.DeleteSubKeyTree(top);
            }
            // A lookup of a key that is not there gives an empty string, the value loadSettings
            // treats as not installed.
            Assert.Equal("", search.getP3D2Path());
        }

        [Fact]
        public void FlyNowStartsTheSimulatorInItsFolder() {
            string exe = Path.Combine(sim, "fsx.exe");
            // A shell script named as the simulator's program writes a marker file beside itself
            // when it runs.
            File.WriteAllText(exe, "#!/bin/sh\necho started > \"$(dirname \"$0\")/started.txt\"\n");
            Process.Start("chmod", "+x \"" + exe + "\"").WaitForExit();

            new startapplication().startFSX();

            // Starting a process does not wait for it to finish, so the test polls for up to 100 ×
            // 100 ms, about ten seconds.
            for (int i = 0; i < 100 && !File.Exists(Path.Combine(sim, "started.txt")); i++) {
                Thread.Sleep(100);
            }
            Assert.True(File.Exists(Path.Combine(sim, "started.txt")));
        }

        [Fact]
        public void WeatherThemeBatchQuotesTheCompilerAndItsSource() {
            new runexe().createWeatherTheme();

            // Both paths are quoted so that a program folder containing spaces still works in the
            // batch file.
            Assert.Contains("\"" + app + "\\BGLC.exe\" \"" + app + "\\current.asm\"", File.ReadAllText(Path.Combine(app, "current.bat")));
            File.Delete(Path.Combine(app, "current.bat"));
        }
    }
}
