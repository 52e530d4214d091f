namespace norlerix.functions {
    /// <summary>
    /// Settings shared by the window, the controls and the install.
    /// </summary>
    class globalsettings {
        public static string Category;
        public static string Selected;
        public static string BetaCode;
        public static string Folder;
        public static string SimVersion;
        public static bool DeleteShader;
        public static bool EnableCloudSize;
        public static bool ReqBetaCode;
        public static bool RunFSX;
        public static bool RunP3D;
        public static bool RunP3D2;
        public static bool RunP3D3;
        public static bool InitialSetup;
        public static bool EnableLog;
        public static bool EnableDXT5;
        public static bool EnableHDR;
        /// <summary>
        /// The texture folders of a set: [0] the plain set, [1] the DXT5 set.
        /// </summary>
        public string[] CloudTypeFolder = { "Cumulus", "Cumulus DXT5" };
    }
}
