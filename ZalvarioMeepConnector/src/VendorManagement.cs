using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Zalvario.Meep.Connector {

    /// <summary>
    /// Generates the vendor master file for the payment processor
    /// </summary>
    public class VendorManagement {

        private readonly string outputFolder;

        /// <summary>
        /// Sets the folder where the master files are written
        /// </summary>
        /// <param name="outputFolder">Output folder</param>
        public VendorManagement(string outputFolder) {
            this.outputFolder = outputFolder;
        }

        /// <summary>
        /// Writes the vendors of a GP company to VendorMasterFile_dbName.json and, with changesOnly,
        /// the vendors that are new or differ from that file's last version to VendorMasterFile_dbName_Changes.json
        /// </summary>
        /// <param name="connectionString">Connection string to the company database</param>
        /// <param name="dbName">GP company database name</param>
        /// <param name="changesOnly">Also write the vendors changed since the last master file</param>
        /// <param name="errorMessage">Empty on success, else what went wrong</param>
        /// <returns>true if the files were written</returns>
        public bool GenerateMasterFile(string connectionString, string dbName, bool changesOnly, out string errorMessage) {
            try {
                List<VendorInfo> vendors;
                using (SqlConnection sqlConnection = ConnectionFactory.GetConnection(connectionString)) {
                    sqlConnection.Open();
                    vendors = VendorInfo.GetVendors(sqlConnection, dbName).ToList();
                }

                // dbName goes into the file name as is, so each company keeps its own master file.
                string masterFile = Path.Combine(outputFolder, "VendorMasterFile_" + dbName + ".json");
                if (changesOnly) {
                    // The previous file is read before it is overwritten below. A duplicate
                    // VendorID in it makes ToDictionary throw, which ends in a false return.
                    Dictionary<string, JToken> previous = File.Exists(masterFile)
                        ? JArray.Parse(File.ReadAllText(masterFile)).ToDictionary(v => (string)v["VendorID"])
                        : new Dictionary<string, JToken>();
                    // A vendor counts as changed when it is missing from the previous file or any
                    // serialized property differs. Vendors dropped since then are not listed.
                    List<VendorInfo> changes = vendors.Where(v => !previous.TryGetValue(v.VendorID, out JToken old)
                        || !JToken.DeepEquals(JToken.Parse(JsonConvert.SerializeObject(v)), old)).ToList();
                    File.WriteAllText(Path.Combine(outputFolder, "VendorMasterFile_" + dbName + "_Changes.json"), JsonConvert.SerializeObject(changes, Formatting.Indented));
                }
                // Written even with changesOnly, so the next run compares against this run's
                // vendors.
                File.WriteAllText(masterFile, JsonConvert.SerializeObject(vendors, Formatting.Indented));
                errorMessage = string.Empty;
                return true;
            } catch (Exception ex) {
                errorMessage = ex.Message;
                return false;
            }
        }
    }
}
