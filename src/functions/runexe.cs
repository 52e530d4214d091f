using System;
using System.IO;
using System.Diagnostics;

namespace norlerix.functions {
    /// <summary>
    /// Runs exe file for creating weather themes.
    /// </summary>
    class runexe {
        /// <summary>
        /// Each call to runWeatherTheme replaces this with a new Process, which is disposed once
        /// the batch file exits.
        /// </summary>
        Process myProc;                                                         //setup exe file process
        StreamWriter myWrite;                                                   //setup write to batch file
        functions.folder myFolder;                                              //declare folder functions
        errorhandling myErr;                                                    //declare error handling
        /// <summary>
        /// Create batch files for setup.
        /// </summary>
        public void createWeatherTheme() {
            // A failed write leaves an old current.bat or none, and is written to errorlog.txt.
            try {
                //set region code to us (stops the GLCBloom from crashing
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                // The StreamWriter overwrites any existing current.bat rather than appending to
                // it.
                myWrite = new StreamWriter(getFolder() + "\\current.bat");
                // "cd\" moves to the root of the current drive before the compiler runs, which is
                // why full paths are used below.
                myWrite.WriteLine("cd\\");
                myWrite.WriteLine("");
                // Both paths are wrapped in quotes so that a folder containing spaces still passes
                // as one argument each.
                myWrite.WriteLine("\"" + getFolder() + "\\BGLC.exe" + "\" " + "\"" + getFolder() + "\\current.asm" + "\"");
                myWrite.WriteLine("");
                myWrite.Close();
                myWrite.Dispose();
            } catch (Exception ex) {
                myErr = new errorhandling();
                myErr.errorHandling("runexe.createWeatherTheme() - " + ex.ToString());
            }
        }
        /// <summary>
        /// Run telretia soft clouds setup.
        /// </summary>
        public void runWeatherTheme() {
            try {
                //set region code to us (stops the GLCBloom from crashing
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                myProc = new Process();
                myProc.StartInfo.FileName = getFolder() + "\\current.bat";
                myProc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                // The runas verb asks Windows for elevation. It applies because .NET Framework
                // starts processes through the shell by default.
                myProc.StartInfo.Verb = "runas";
                myProc.EnableRaisingEvents = false;
                myProc.Start();
                myProc.WaitForExit();
                myProc.Dispose();
            } catch (Exception ex) {
                myErr = new errorhandling();
                myErr.errorHandling("runexe.runWeatherTheme() - " + ex.ToString());
            }
        }
        /// <summary>
        /// Get and return the folder.
        /// </summary>
        /// <returns></returns>
        private string getFolder() {
            // A new folder helper is created on every call, so the path is looked up fresh each
            // time.
            myFolder = new folder();
            return myFolder.getFolder();
        }
    }
}
