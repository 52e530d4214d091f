using System;

namespace norlerix.functions {
    /// <summary>
    /// The folder the program runs from.
    /// </summary>
    class folder {
        /// <summary>
        /// Returns the folder with no closing separator, so callers append "\\name".
        /// </summary>
        public string getFolder() {
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
        }
    }
}
