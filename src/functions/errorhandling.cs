using System;
using System.IO;

namespace norlerix.functions {
    /// <summary>
    /// Writes errors to errorlog.txt in the program folder.
    /// </summary>
    class errorhandling {
        /// <summary>
        /// Appends the date, time and message. A failure to write is swallowed, as the callers
        /// swallow theirs.
        /// </summary>
        public void errorHandling(string strMessage) {
            try {
                File.AppendAllText(new folder().getFolder() + "\\errorlog.txt", DateTime.Now.ToString() + " - " + strMessage + Environment.NewLine);
            } catch (Exception) { }
        }
    }
}
