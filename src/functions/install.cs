/*
 * Copies one category of cloud texture files from the application's own folder into the folder set
 * in globalsettings.Folder. installIndividualFileCount runs the same file-list query, so a caller
 * can learn how many rows there are before copying. installIndividualFiles then reads those rows
 * one by one, copies each file and raises GoHit after every copy. Once all files are copied it
 * deletes the shaders and then rewrites the cloud shader. It can also write a text log of each
 * copy.
 */
using norlerix.functions;
using norlerix.objects;
using System;
using System.IO;

namespace norlerix.functions
{
    class install
    {
        public event EventHandler GoHit;
        /// <summary>
        /// Row count from the last installIndividualFileCount call; set to 0 when the query fails,
        /// so callers get 0 instead of an exception.
        /// </summary>
        private int intRecTotal;
        private int intCounter;
        private string strSql;
        private string strFolder;
        private string strRes;
        private string strFSFolder;
        private string strCopyFrom;
        private string strCopyTo;
        private string strFolderNum;
        private System.Data.SQLite.SQLiteDataReader myRead;
        private System.IO.StreamWriter myWrite;
        private globalsettings mySet;
        private folder myFolder;
        private errorhandling myErr;
        private deleteshaders myDel;
        private shaders myShader;

        public int installIndividualFileCount(string strCat, string strFolderNum)
        {
            try
            {
                // Doubling single quotes keeps a quote inside the category from ending the SQL
                // literal; a null category becomes an empty string.
                strSql = "select * from tlkpFileStructures where filekey = '" + (strCat ?? "").Replace("'", "''") + "' order by id asc";

                using (var db = new database())
                {
                    // Uses the same query as installIndividualFiles, so when every copy succeeds
                    // this count equals the number of times GoHit is raised.
                    intRecTotal = db.readDataView(strSql).Count;
                }
            }
            catch (Exception f)
            {
                intRecTotal = 0;
                myErr = new errorhandling();
                myErr.errorHandling("install.installIndividualFileCount() - " + f.ToString());
            }
                
            return intRecTotal;
        }
        public void installIndividualFiles(string strCat, string strFolderNum)
        {
            try
            {
                if (globalsettings.EnableLog == true)
                {
                    // This StreamWriter constructor overwrites any earlier log, so the file holds
                    // only the latest run.
                    myWrite = new System.IO.StreamWriter(getFolder() + "\\installlog.txt");
                    myWrite.WriteLine("TELRETIA SOFT CLOUD - TEXTURE INSTALL LOG - INDIVIDUAL INSTALLATION");
                    myWrite.WriteLine("LOG DATE: " + DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString());
                }
                strFSFolder = globalsettings.Folder;
                mySet = new globalsettings();
                strSql = "select * from tlkpFileStructures where filekey = '" + (strCat ?? "").Replace("'", "''") + "' order by id asc";
                // Only "cumulus" has a variant folder: the DXT5 flag picks CloudTypeFolder[1] over
                // [0]. Every other category reads from "Base".
                switch (strCat)
                {
                    case "cumulus":
                        if (globalsettings.EnableDXT5 == true)
                        {
                            strFolder = mySet.CloudTypeFolder[1];
                        }
                        else
                        {
                            strFolder = mySet.CloudTypeFolder[0];
                        }
                        break;
                    default:
                        strFolder = "Base";
                        break;
                }
                using (var db = new database())
                {
                    myRead = db.readData(strSql);
                    while (myRead.Read())
                    {
                        strCopyFrom = "";
                        strCopyTo = "";
                        // Example with strFolder "Base" and HDR off: the source is
                        // appfolder\rexfolder\strFolderNum\Base FSX\512\filename and the
                        // destination is globalsettings.Folder\folder\filename. The HDR flag only
                        // switches the folder suffix.
                        if (globalsettings.EnableHDR == true)
                        {
                            strCopyFrom = getFolder() + "\\" + myRead["rexfolder"] + "\\" + strFolderNum + "\\" + strFolder + " P3D\\512\\" + myRead["filename"];
                            strCopyTo = globalsettings.Folder + "\\" + myRead["folder"] + "\\" + myRead["filename"];
                        }
                        else
                        {
                            strCopyFrom = getFolder() + "\\" + myRead["rexfolder"] + "\\" + strFolderNum + "\\" + strFolder + " FSX\\512\\" + myRead["filename"];
                            strCopyTo = globalsettings.Folder + "\\" + myRead["folder"] + "\\" + myRead["filename"];
                        }
                        System.IO.FileInfo fil = new System.IO.FileInfo(strCopyFrom);
                        // Overwrite is true, so existing files are replaced. A missing source
                        // throws and ends the loop, and the files copied before it stay in place.
                        fil.CopyTo(strCopyTo, true);
                        if (globalsettings.EnableLog == true)
                        {
                            myWrite.WriteLine("COPIED FROM: " + strCopyFrom);
                            myWrite.WriteLine("COPIED TO: " + strCopyTo);
                            myWrite.WriteLine("");
                        }
                        // Raised once per copied row, after the copy and its log lines.
                        OnGoHit(null);
                    }
                    myRead.Close();
                }
                // Runs only after every row is copied: the shaders are deleted first, then the
                // cloud shader is read and rewritten.
                myDel = new deleteshaders();
                myDel.deleteShaders();
                myShader = new shaders();
                myShader.readwriteCloudShader();
                if (globalsettings.EnableLog == true)
                {
                    myWrite.Close();
                    myWrite.Dispose();
                }
            }
            catch (Exception ex)
            {
                myErr = new errorhandling();
                myErr.errorHandling("install.installIndividualFiles() - " + ex.ToString());
                // Closing the log flushes what was written before the failure and frees the file.
                if (myWrite != null)
                {
                    myWrite.Close();
                }
                // Rethrown after logging, so the caller can tell the user the install failed.
                throw;
            }
            
        }
        /// <summary>
        /// installIndividualFiles passes null here, so handlers receive null event args.
        /// </summary>
        protected virtual void OnGoHit(EventArgs e)
        {
            if (GoHit != null)
                GoHit(this, e);
        }

        private string getFolder()
        {
            // A new folder object is created on every call. installIndividualFiles calls this once
            // for each row, plus once for the log path.
            myFolder = new folder();
            return myFolder.getFolder();
        }
    }
}
