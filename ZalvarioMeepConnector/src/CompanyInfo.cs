using System.Data.SqlClient;

namespace Zalvario.Meep.Connector {

    /// <summary>
    /// Represents the base information of the company and the integration specifics
    /// </summary>
    public class CompanyInfo {

        /// <summary>
        /// Company ID
        /// </summary>
        public short CompanyID { get; set; }

        /// <summary>
        /// Name of the company as registered on GP after initial set-up
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        /// Name of the company contact as reported on GP after initial set-up
        /// </summary>
        public string ContactName { get; set; }

        /// <summary>
        /// Company address line 1
        /// </summary>
        public string AddressLine1 { get; set; }

        /// <summary>
        /// Company address line 2
        /// </summary>
        public string AddressLine2 { get; set; }

        /// <summary>
        /// Company address line 3
        /// </summary>
        public string AddressLine3 { get; set; }

        /// <summary>
        /// Company city
        /// </summary>
        public string City { get; set; }

        /// <summary>
        /// Company state
        /// </summary>
        public string State { get; set; }

        /// <summary>
        /// Company ZIP code
        /// </summary>
        public string ZipCode { get; set; }

        /// <summary>
        /// Telephone number as input by the user
        /// </summary>
        public string Phone1 { get; set; }

        /// <summary>
        /// Fax number as input by the user
        /// </summary>
        public string Fax { get; set; }

        /// <summary>
        /// Company DUNS number
        /// </summary>
        public string DunsNumber { get; set; }

        /// <summary>
        /// Federal Tax ID
        /// </summary>
        public string TaxId { get; set; }

        /// <summary>
        /// Telephone number disregarding extension
        /// </summary>
        public string PhoneNumber {
            // First ten characters of Phone1. Empty when Phone1 is null.
            get {
                return Utils.PhonePart(Phone1);
            }
        }

        /// <summary>
        /// Telephone number extension
        /// </summary>
        public string Extension {
            // Empty when Phone1 has ten characters or fewer, or only zeros after the tenth.
            get {
                return Utils.ExtensionPart(Phone1);
            }
        }

        /// <summary>
        /// The subdomain name assigned by the payment processor
        /// </summary>
        public string SubdomainName { get; set; }

        /// <summary>
        /// The email address assigned and registered with the payment processor by the customer
        /// </summary>
        public string AdminEmail { get; set; }

        /// <summary>
        /// Site name as reported in the registration table in GP
        /// </summary>
        public string SiteName { get; set; }

        /// <summary>
        /// Site account number as reported in the registration table in GP
        /// </summary>
        public int SiteAccountNumber { get; set; }

        /// <summary>
        /// Retrieves information on the company in GP
        /// </summary>
        /// <param name="sqlConnection">An open SqlConnection</param>
        /// <param name="dbName">GP company database name</param>
        /// <returns>An instance of CompanyInfo containing the base information on the company</returns>
        public static CompanyInfo GetCompany(SqlConnection sqlConnection, string dbName) {
            // Both queries run in the database the connection currently points at. dbName only
            // picks the company row by INTERID and does not switch database.
            using (SqlCommand cmd = sqlConnection.CreateCommand()) {
                // The MEEP table may be absent. The query below joins it only when this finds it;
                // otherwise SubdomainName and AdminEmail come back as empty strings.
                string sql = "SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'MEEP_CompanyStatus_SETP'";
                cmd.CommandText = sql;
                bool hasMeepCompanyStatus = ((int)cmd.ExecuteScalar()) > 0;

                // reg and co are comma-joined with no join condition, so every registration row
                // pairs with the matching company row. Only the first row read is used.
                sql = "SELECT CompanyId = co.CMPANYID, CompanyName = co.CMPNYNAM, ContactName=ADRCNTCT, AddressLine1 = co.ADDRESS1, AddressLine2 = co.ADDRESS2, AddressLine3 = co.ADDRESS3" + System.Environment.NewLine
                    + "\t, City = co.CITY, [State] = co.[STATE], ZipCode = co.ZIPCODE, Phone1 = co.PHONE1, Fax = co.FAXNUMBR, DunsNumber = co.DUNS_Number, TaxId = co.TAXREGTN " + System.Environment.NewLine
                    + "\t, SubdomainName = " + (hasMeepCompanyStatus? "ISNULL(mcs.MEEP_SubdomainName, '')" : "''")+ ", AdminEmail = " + (hasMeepCompanyStatus? "ISNULL(mcs.MEEP_AdminEmail, '')" : "''")+ " " + System.Environment.NewLine
                    + "\t, SiteName = reg.SITENAME, SiteAccountNumber = reg.SiteAccountNumber " + System.Environment.NewLine
                    + "FROM dbo.SY03500 reg, dbo.SY01500 co " + System.Environment.NewLine
                    + (hasMeepCompanyStatus ? "LEFT JOIN dbo.MEEP_CompanyStatus_SETP mcs ON mcs.CMPANYID = co.CMPANYID " + System.Environment.NewLine : string.Empty)
                    + "WHERE INTERID = @DbName";
                cmd.CommandText = sql;
                cmd.Parameters.AddWithValue("@DbName", dbName);
   
                using (SqlDataReader dataReader = cmd.ExecuteReader()) {
                    // No matching company yields null rather than an exception.
                    if (dataReader.Read()) {
                        CompanyInfo rv = new CompanyInfo();
                        // These direct casts throw InvalidCastException on DBNull. ISNULL
                        // guarantees a string only for SubdomainName and AdminEmail. Trim keeps
                        // surrounding spaces from reaching callers.
                        rv.CompanyID = (short)dataReader["CompanyId"];
                        rv.CompanyName = ((string)dataReader["CompanyName"]).Trim();
                        rv.ContactName = ((string)dataReader["ContactName"]).Trim();
                        rv.AddressLine1 = ((string)dataReader["AddressLine1"]).Trim();
                        rv.AddressLine2 = ((string)dataReader["AddressLine2"]).Trim();
                        rv.AddressLine3 = ((string)dataReader["AddressLine3"]).Trim();
                        rv.City = ((string)dataReader["City"]).Trim();
                        rv.State = ((string)dataReader["State"]).Trim();
                        rv.ZipCode = ((string)dataReader["ZipCode"]).Trim();
                        rv.Phone1 = ((string)dataReader["Phone1"]).Trim();
                        rv.Fax = ((string)dataReader["Fax"]).Trim();
                        rv.DunsNumber = ((string)dataReader["DunsNumber"]).Trim();
                        rv.TaxId = ((string)dataReader["TaxId"]).Trim();
                        rv.SubdomainName = ((string)dataReader["SubdomainName"]).Trim();
                        rv.AdminEmail = ((string)dataReader["AdminEmail"]).Trim();
                        rv.SiteName = ((string)dataReader["SiteName"]).Trim();
                        rv.SiteAccountNumber = (int)dataReader["SiteAccountNumber"];
                        dataReader.Close();
                        return rv;
                    }
                    dataReader.Close();
                    return null;
                }
            }
        }
    }
}
