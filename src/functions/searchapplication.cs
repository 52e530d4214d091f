/*
 * Finds where the flight simulators are installed by walking fixed key paths under
 * HKEY_CURRENT_USER\Software, one method per simulator version. It also records this application's
 * own folder in the registry and reads a simulator's file version into globalsettings. Each lookup
 * clears its result field first, so a missing key or value makes it return an empty string. Every
 * method swallows its exceptions, so callers never see a failure, only an empty or unchanged
 * result.
 */
using System;
using Microsoft.Win32;
using System.Diagnostics;
using System.Resources;
using System.Globalization;
using System.Threading;

namespace norlerix.functions
{
    class searchapplication
    {
        #region Private Variables
        private string strFSX;
        private string strFSXSE;
        private string strP3D;
        private string strP3D2;
        private string strP3D3;
        private errorhandling myErr;
        private folder myFolder;
        #endregion
        #region Search application for simulator path

        public void setTELRETIAPath()
        {
            try
            {
                // Sets the culture of the whole calling thread, not just this method; the lookup
                // methods below do the same.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                // If anything fails, such as having no write access, the empty catch hides it and
                // the caller gets no sign that nothing was written.
                RegistryKey key = Registry.CurrentUser;
                // Opened writable because subkeys are created below it. CreateSubKey opens a key
                // that already exists instead of failing.
                RegistryKey key2 = key.OpenSubKey("Software", true);
                RegistryKey key3 = key2.CreateSubKey("TELRETIA Game Studios");
                RegistryKey key4 = key3.CreateSubKey("TELRETIA4 Soft Clouds");
                // Stores the folder returned by folder.getFolder, the same base folder install
                // copies textures from.
                key4.SetValue("AppPath", getFolder());
                key4.SetValue("Version", "4.3.2016.0928");
                key4.Close();
                key3.Close();
                key2.Close();
                key.Close();
            }
            catch (Exception)
            {
            }
            
        }
        public string getFSXPath()
        {
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                // Cleared first so a missing key returns "". OpenSubKey returns null for an absent
                // key, and the next call on that null throws into the empty catch.
                strFSX = "";
                RegistryKey key = Registry.CurrentUser;
                RegistryKey key2 = key.OpenSubKey("Software");
                RegistryKey key3 = key2.OpenSubKey("Microsoft");
                RegistryKey key4 = key3.OpenSubKey("Microsoft Games");
                RegistryKey key5 = key4.OpenSubKey("Flight Simulator");
                RegistryKey key6 = key5.OpenSubKey("10.0");
                // Removes NUL characters that can be stored inside a registry string value.
                strFSX = key6.GetValue("AppPath").ToString().Replace("\0", "");
                key6.Close();
                key5.Close();
                key4.Close();
                key3.Close();
                key2.Close();
                key.Close();
            }
            catch (Exception)
            {
            }
            return strFSX;
        }
        /// <summary>
        /// Same walk as getFSXPath under a different product subkey; returns "" when any key or the
        /// AppPath value is missing.
        /// </summary>
        public string getFSXSEPath()
        {
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                strFSXSE = "";
                RegistryKey key = Registry.CurrentUser;
                RegistryKey key2 = key.OpenSubKey("Software");
                RegistryKey key3 = key2.OpenSubKey("Microsoft");
                RegistryKey key4 = key3.OpenSubKey("Microsoft Games");
                RegistryKey key5 = key4.OpenSubKey("Flight Simulator - Steam Edition");
                RegistryKey key6 = key5.OpenSubKey("10.0");
                strFSXSE = key6.GetValue("AppPath").ToString().Replace("\0", "");
                key6.Close();
                key5.Close();
                key4.Close();
                key3.Close();
                key2.Close();
                key.Close();

            }
            catch (Exception)
            {
            }
            return strFSXSE;
        }
        public string getP3DPath()
        {
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                strP3D = "";
                RegistryKey key = Registry.CurrentUser;
                RegistryKey key2 = key.OpenSubKey("Software");
                // This vendor key name has no space, unlike the one read by getP3D2Path and
                // getP3D3Path.
                RegistryKey key3 = key2.OpenSubKey("LockheedMartin");
                RegistryKey key4 = key3.OpenSubKey("Prepar3D");
                // AppPath is read straight from the product key, with no version subkey as in the
                // two lookups above.
                strP3D = key4.GetValue("AppPath").ToString().Replace("\0", "");               
                key4.Close();
                key3.Close();
                key2.Close();
                key.Close();
            }
            catch (Exception)
            {
            }
            return strP3D;
        }
        public string getP3D2Path()
        {
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                strP3D2 = "";
                RegistryKey key = Registry.CurrentUser;
                RegistryKey key2 = key.OpenSubKey("Software");
                RegistryKey key3 = key2.OpenSubKey("Lockheed Martin");
                RegistryKey key4 = key3.OpenSubKey("Prepar3D v2");
                strP3D2 = key4.GetValue("AppPath").ToString().Replace("\0", "");
                key4.Close();
                key3.Close();
                key2.Close();
                key.Close();
            }
            catch (Exception)
            {
            }
            return strP3D2;
        }
        public string getP3D3Path()
        {
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                strP3D3 = "";
                RegistryKey key = Registry.CurrentUser;
                RegistryKey key2 = key.OpenSubKey("Software");
                RegistryKey key3 = key2.OpenSubKey("Lockheed Martin");
                RegistryKey key4 = key3.OpenSubKey("Prepar3D v3");
                strP3D3 = key4.GetValue("AppPath").ToString().Replace("\0", "");
                key4.Close();
                key3.Close();
                key2.Close();
                key.Close();
            }
            catch (Exception)
            {
            }
            return strP3D3;
        }
        /// <summary>
        /// Keeps the file version up to the first dot plus one more character. For "10.0.61637.0",
        /// IndexOf gives 2 and the length is 4, so SimVersion becomes "10.0". With no dot, IndexOf
        /// is -1 and only the first character is kept.
        /// </summary>
        public void getSimVersion(string strPath)
        {
            try
            {
                // A missing file or missing version info throws into the empty catch, and
                // SimVersion keeps its earlier value.
                FileVersionInfo appInfo = FileVersionInfo.GetVersionInfo(strPath);
                globalsettings.SimVersion = appInfo.FileVersion.Substring(0, appInfo.FileVersion.IndexOf('.') + 2);
            }
            catch
            {

            }
        }
        #endregion Search application for simulator path
        private string getFolder()
        {
            // Creates a new folder object on each call, so setTELRETIAPath always stores the
            // folder it reports at that moment.
            myFolder = new folder();
            return myFolder.getFolder();
        }
    }
}
