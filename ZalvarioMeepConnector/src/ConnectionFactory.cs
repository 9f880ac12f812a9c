using System.Data.SqlClient;

namespace Zalvario.Meep.Connector {

    /// <summary>
    /// Creates the connections to GP's SQL Server databases
    /// </summary>
    public static class ConnectionFactory {

        /// <summary>
        /// Creates a connection that is not yet open; the caller opens and disposes it
        /// </summary>
        /// <param name="connectionString">Connection string to the GP database</param>
        /// <returns>A new, closed SqlConnection</returns>
        public static SqlConnection GetConnection(string connectionString) {
            // The connection is returned closed. GenerateMasterFile opens it and disposes of it
            // through its using block.
            return new SqlConnection(connectionString);
        }
    }
}
