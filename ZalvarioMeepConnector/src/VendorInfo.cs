/*
 * Reads active vendors with payments in a date window from the named database and turns each row
 * into a VendorInfo, and passes master-file generation on to the connector. GetVendors first
 * checks whether an enrollment table exists, then builds one SQL statement that joins that table
 * only if it is present. The rows are streamed through an iterator, so no query runs until the
 * result is enumerated. VendorMasterFile.Generate checks that the connector is initialized before
 * delegating to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Zalvario.Meep.Connector
{
    /// <summary>
    /// Values start at 1, so default(CompanyStatus), which is 0, matches no named member.
    /// </summary>
    public enum CompanyStatus
    {
        New = 1,
        UnderEvaluation = 2,
        Approved = 3,
        Declined = 4,
        Configured = 5
    }

    /// <summary>
    /// Numbering starts at 1, so an unset BatchAction value (0) is distinguishable from every named
    /// action.
    /// </summary>
    public enum BatchAction
    {
        Resend = 1,
        Reprocess = 2,
        Post = 3,
        Void = 4
    }

    /// <summary>
    /// Instances are built only by GetVendors here; the private properties hold the remaining query
    /// columns and are visible only inside the class.
    /// </summary>
    public class VendorInfo
    {
        public string VendorID { get; set; }
        public string VendorName { get; set; }
        public string VendorStreetAddress { get; set; }
        public string VendorCity { get; set; }
        public string VendorState { get; set; }
        public string VendorPostalCode { get; set; }
        public string CountryCode { get; set; }
        /// <summary>
        /// Sum of payment amounts over whatever window GetVendors was given; it covers a year only
        /// when the default window is used.
        /// </summary>
        public decimal AnnualSpend { get; set; }
        /// <summary>
        /// Counts payments of type 0, 2 and 3, so checks are PaymentCount minus EftCount minus
        /// CcardCount: with 10, 3 and 2 that is 5 checks.
        /// </summary>
        public int PaymentCount { get; set; }
        /// <summary>
        /// Derived on each read from the private Phone1, which is filled only by GetVendors.
        /// </summary>
        public string VendorPhone { get { return Utils.PhonePart(Phone1); } }
        public string TaxId { get; set; }
        public string Email { get; set; }
        public string Contact_Name { get; set; }
        public decimal EftAmount { get; set; }
        public int EftCount { get; set; }
        public decimal CcardAmount { get; set; }
        public int CcardCount { get; set; }
        public string Last_Payment_Type { get; set; }

        string AddressLine2 { get; set; }
        string AddressLine3 { get; set; }
        string Extension { get { return Utils.ExtensionPart(Phone1); } }
        string Email2 { get; set; }
        string Phone1 { get; set; }
        string Fax { get; set; }

        /// <summary>
        /// The window runs from day 1 of the current month last year to day 1 of the current month
        /// this year; the query's inclusive upper bound also takes in payments dated on that last
        /// day.
        /// </summary>
        public static IEnumerable<VendorInfo> GetVendors(SqlConnection sqlConnection, string dbName)
        {
            DateTime dateFrom = new DateTime(DateTime.Today.Year - 1, DateTime.Today.Month, 1);
            DateTime dateTo = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);

            return GetVendors(sqlConnection, dbName, dateFrom, dateTo);
        } // GetVendors()

        public static IEnumerable<VendorInfo> GetVendors(SqlConnection sqlConnection, string dbName, DateTime dateFrom, DateTime dateTo)
        {
            using (var sqlCommand = sqlConnection.CreateCommand())
            {
                // Wraps the name in brackets and doubles any closing bracket, so "a]b" becomes
                // "[a]]b]"; a null name becomes "[]".
                string db = "[" + (dbName ?? string.Empty).Replace("]", "]]") + "]";

                string query = $@"SELECT COUNT(*) FROM {db}.INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'MEEP_VendorEnrollment'";
                sqlCommand.CommandText = query;
                // Because this method is an iterator, this probe runs only on the first MoveNext,
                // and the connection must be open then, not when GetVendors is called.
                bool hasVendorEnrollment = (int)sqlCommand.ExecuteScalar() > 0;

                // Address and contact fields prefer the address matched on VADCDTRO, then the one
                // on VADDCDPR, then ''. The spend subquery and the cross apply use the same
                // payment filters. The cross apply picks the latest matching payment to name
                // LastPaymentType, and it drops vendors that have none. The WHERE keeps status-1
                // vendors with positive spend. When the enrollment table exists, it also excludes
                // vendors whose enrollment status is 1.
                query = $@"declare @FuncCurr char(15)
set @FuncCurr = isnull((select top 1 FUNLCURR from {db}.dbo.MC40000), '')
SELECT VendorName = vnd.VNDCHKNM
   , VendorID = vnd.VENDORID
   , TaxId = vnd.TXIDNMBR
	, Email1 = ISNULL(inet.INET1, ''), Email2 = ''
	, ContactName = coalesce(rmt.VNDCNTCT, prm.VNDCNTCT, '')
	, Phone1 = coalesce(rmt.PHNUMBR1, prm.PHNUMBR1, '')
	, Fax = coalesce(rmt.FAXNUMBR, prm.FAXNUMBR, '')
	, City = coalesce(rmt.CITY, prm.CITY, '')
	, [State] = coalesce(rmt.[STATE], prm.[STATE], '')
	, ZipCode = coalesce(rmt.ZIPCODE, prm.ZIPCODE, '')
	, CountryCode = coalesce(rmt.CCode, prm.CCode, '')
	, AddressLine1 = coalesce(rmt.ADDRESS1, prm.ADDRESS1, '')
	, AddressLine2 = coalesce(rmt.ADDRESS2, prm.ADDRESS2, '')
	, AddressLine3 = coalesce(rmt.ADDRESS3, prm.ADDRESS3, '')
  , AnnualSpend = spend.Amount 
  , PaymentCount = spend.PaymentCount 
  , EftAmount = spend.EftAmount 
  , EftCount = spend.EftCount 
  , CcardAmount = spend.CcardAmount 
  , CcardCount = spend.CcardCount 
  , LastPaymentType = case lstp.PYENTTYP 
                      when 0 then 'Check' 
                      when 2 then 'Credit Card'
                      when 3 then 'EFT'
                      else 'Other' end
FROM {db}.dbo.PM00200 vnd 
left join {db}.dbo.PM00300 rmt on rmt.VENDORID = vnd.VENDORID and rmt.ADRSCODE = vnd.VADCDTRO 
left join {db}.dbo.PM00300 prm on prm.VENDORID = vnd.VENDORID and prm.ADRSCODE = vnd.VADDCDPR 
left join {db}.dbo.SY01200 inet on inet.Master_Type = 'VEN' AND inet.Master_ID = vnd.VENDORID AND inet.ADRSCODE = isnull (rmt.ADRSCODE, prm.ADRSCODE) left join (select VENDORID, Amount = sum(pmt.DOCAMNT), PaymentCount = count(*)
             , EftAmount = sum(case when pmt.PYENTTYP = 3 then pmt.DOCAMNT else 0 end)
             , EftCount = sum(case when pmt.PYENTTYP = 3 then 1 else 0 end)
             , CcardAmount = sum(case when pmt.PYENTTYP = 2 then pmt.DOCAMNT else 0 end)
             , CcardCount = sum(case when pmt.PYENTTYP = 2 then 1 else 0 end)
             from {db}.dbo.PM30200 pmt
            where pmt.DOCTYPE = 6 and pmt.DOCDATE >= @DateFrom and pmt.DOCDATE <= @DateTo 
              and BCHSOURC LIKE '%_Cchecks'
              and PYENTTYP in (0, 2, 3)
              and pmt.VENDORID not in (select VENDORID from {db}.dbo.SY03100)
              and (CURNCYID = '' or CURNCYID = @FuncCurr)
              and VOIDED = 0
			  group by VENDORID) spend on vnd.VENDORID = spend.VENDORID
{(hasVendorEnrollment ? $"left join {db}.dbo.MEEP_VendorEnrollment enrl on enrl.VENDORID = vnd.VENDORID " : string.Empty)}cross apply (select top 1 * from {db}.dbo.PM30200 pmt
              where pmt.VENDORID = spend.VENDORID
                and pmt.DOCTYPE = 6 and pmt.DOCDATE >= @DateFrom and pmt.DOCDATE <= @DateTo 
                and BCHSOURC LIKE '%_Cchecks'
                and PYENTTYP in (0, 2, 3)
                and pmt.VENDORID not in (select VENDORID from {db}.dbo.SY03100)
                and (CURNCYID = '' or CURNCYID = @FuncCurr)
                and VOIDED = 0
             Order by pmt.DOCDATE desc) lstp
WHERE vnd.VENDSTTS = 1 and isnull(spend.Amount, 0) > 0
{(hasVendorEnrollment ? " and isnull(enrl.MEEP_EnrollmentStatus, 0) <> 1" : string.Empty)}";

                // The same command is reused, so the parameters are added only after the probe has
                // run, and the probe executes without them.
                sqlCommand.CommandText = query;
                sqlCommand.Parameters.AddWithValue("@DbName", dbName);
                sqlCommand.Parameters.AddWithValue("@DateFrom", dateFrom);
                sqlCommand.Parameters.AddWithValue("@DateTo", dateTo);
                // The reader stays open while the caller enumerates. Stopping early disposes it
                // through the using blocks.
                using(SqlDataReader reader = sqlCommand.ExecuteReader())
                {
                    while(reader.Read())
                    {
                        // The spend casts cannot meet DBNull, because the WHERE clause requires a
                        // positive spend.Amount, which guarantees a joined spend row. Most string
                        // columns are coalesced to '' in SQL before they are trimmed here.
                        yield return new VendorInfo() { VendorName = ((string)reader["VendorName"]).Trim(),
                            VendorCity = ((string)reader["City"]).Trim(),
                            VendorState = ((string)reader["State"]).Trim(),
                            VendorPostalCode = ((string)reader["ZipCode"]).Trim(),
                            CountryCode = ((string)reader["CountryCode"]).Trim(),
                            VendorStreetAddress = ((string)reader["AddressLine1"]).Trim(),
                            AddressLine2 = ((string)reader["AddressLine2"]).Trim(),
                            AddressLine3 = ((string)reader["AddressLine3"]).Trim(),
                            TaxId = ((string)reader["TaxId"]).Trim(),
                            AnnualSpend = (decimal)reader["AnnualSpend"],
                            PaymentCount = (int)reader["PaymentCount"],
                            EftAmount = (decimal)reader["EftAmount"],
                            EftCount = (int)reader["EftCount"],
                            CcardAmount = (decimal)reader["CcardAmount"],
                            CcardCount = (int)reader["CcardCount"],
                            VendorID = ((string)reader["VendorID"]).Trim(),
                            Email = ((string)reader["Email1"]).Trim(),
                            Email2 = ((string)reader["Email2"]).Trim(),
                            Contact_Name = ((string)reader["ContactName"]).Trim(),
                            Phone1 = ((string)reader["Phone1"]).Trim(),
                            Fax = ((string)reader["Fax"]).Trim(),
                            Last_Payment_Type = ((string)reader["LastPaymentType"]).Trim()
                        };
                    }
                    reader.Close();
                }
            }
        }
    }

    public class VendorMasterFile
    {
        /// <summary>
        /// Returns false with the connector's status message when it is not initialized; otherwise
        /// both the result and errorMessage come from the vendor management call.
        /// </summary>
        public bool Generate(string connectionString, string dbName, bool changesOnly, out string errorMessage)
        {
            if (!Connector.IsInitialized)
            {
                errorMessage = Connector.StatusMessage;
                return false;
            }

            return Connector.VendorManagement.GenerateMasterFile(connectionString, dbName, changesOnly, out errorMessage);
        }
    }
} // namespace Zalvario.Meep.Connector    
