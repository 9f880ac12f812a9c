using System;
using System.Data.SqlClient;

namespace Zalvario.Meep.Connector {
    /// <summary>
    /// Access is coordinated through a row in tempdb..DEX_LOCK rather than a SQL Server lock, so
    /// the row stays until ReleaseExclusiveAccess deletes it.
    /// </summary>
    public class ConcurrencyController {

        /// <summary>
        /// The leading dot is needed because db_name() is prepended, so database ABC gives
        /// ABC.dbo.MEEP_PaymentFile.
        /// </summary>
        private const string TableName = ".dbo.MEEP_PaymentFile";

        /// <summary>
        /// Session ID for the main Microsfot Dynamics GP process
        /// </summary>
        public static int SessionId { get; set; }

        /// <summary>
        /// Obtains table lock specific to Microsoft Dynamic GP
        /// </summary>
        /// <param name="connectionString">Connection string to the company database</param>
        /// <returns>true if the lock was obtained</returns>
        public static bool GetExclusiveAccess(string connectionString) {
            //This is the lock strategy used by Dynamics.
            string sql = "insert into tempdb..DEX_LOCK (session_id, row_id, table_path_name)" + Environment.NewLine
                + string.Format("select {0}, 0, db_name()+@tablename{1}", SessionId, Environment.NewLine)
                + "where not exists (select * from tempdb..DEX_LOCK where table_path_name = db_name()+@tablename)" + Environment.NewLine
                + " SELECT @@ROWCOUNT" + Environment.NewLine;

            using (SqlConnection sqlCon = ConnectionFactory.GetConnection(connectionString)) 
            using (SqlCommand cmd = sqlCon.CreateCommand()) {
                    sqlCon.Open();
                    cmd.CommandText = sql;
                    cmd.Parameters.AddWithValue("@tablename", TableName);
                    // The batch returns @@ROWCOUNT from the insert: 1 means this session added the
                    // row, 0 means a row for this table already existed.
                    return ((int)cmd.ExecuteScalar() == 1);
            }
        }

        /// <summary>
        /// Releases access to the table
        /// </summary>
        /// <param name="connectionString">Connection string to the company database</param>
        public static void ReleaseExclusiveAccess(string connectionString) {
            // The delete matches on the table name only, not on SessionId.
            string sql = "delete from tempdb..DEX_LOCK where table_path_name = db_name()+@tablename" + Environment.NewLine;
            using (SqlConnection sqlCon = ConnectionFactory.GetConnection(connectionString)) 
            using (SqlCommand cmd = sqlCon.CreateCommand()) {
                sqlCon.Open();
                cmd.CommandText = sql;
                cmd.Parameters.AddWithValue("@tablename", TableName);
                cmd.ExecuteNonQuery();
            }
        }
    }
}
