using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using norlerix.functions;

namespace norlerix.objects {
    /// <summary>
    /// The program's SQLite database, norlerix.db in the program folder. Disposing closes it.
    /// </summary>
    class database : IDisposable {
        private SQLiteConnection myConn;

        public database() {
            // Native SQLite does not see MONO_IOMAP, so the path is combined, not appended.
            myConn = new SQLiteConnection("Data Source=" + Path.Combine(new folder().getFolder(), "norlerix.db"));
            myConn.Open();
        }
        /// <summary>
        /// Returns a reader over the rows; it stays usable until the database is disposed.
        /// </summary>
        public SQLiteDataReader readData(string strSql, params SQLiteParameter[] myParams) {
            return command(strSql, myParams).ExecuteReader();
        }
        public DataView readDataView(string strSql, params SQLiteParameter[] myParams) {
            DataTable myTable = new DataTable();
            using (SQLiteDataAdapter myAdapter = new SQLiteDataAdapter(command(strSql, myParams))) {
                myAdapter.Fill(myTable);
            }
            return myTable.DefaultView;
        }
        private SQLiteCommand command(string strSql, SQLiteParameter[] myParams) {
            SQLiteCommand myCmd = new SQLiteCommand(strSql, myConn);
            myCmd.Parameters.AddRange(myParams);
            return myCmd;
        }
        public void Dispose() {
            myConn.Dispose();
        }
    }
}
