/*
 * Holds an ERP payment submission with its bank, vendor, remittance address and currency details,
 * plus the invoices it pays. Required strings start as empty strings and optional ones as null, so
 * a partly filled object never has null in a required field. The tests show RpsPaymentMaster
 * mapping these fields to its own names, for example ERPCompanyBankID to ErpBankId and
 * ERPVendorCountryISOCode to ErpVendorCountryIsoCode.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;

namespace ConnectorMiddleware.API.DTO {
    public class ErpPaymentSubmit {
        public Guid ERPPaymentID { get; set; }

        public string ERPCompanyBankID { get; set; } = string.Empty;

        public string ERPPaymentNumber { get; set; } = string.Empty;

        public decimal ERPPaymentAmount { get; set; }

        public string ERPPaymentCurrency { get; set; } = string.Empty;

        public string ERPSettlementCurrency { get; set; } = string.Empty;

        public string ERPVendorID { get; set; } = string.Empty;

        public string ERPVendorName { get; set; } = string.Empty;

        /// <summary>
        /// The nullable strings mark optional values, such as a second vendor name or a country
        /// code, that the mapping passes on as given.
        /// </summary>
        public string? ERPVendorName2 { get; set; }

        public string? ERPCompanyBranchID { get; set; }

        public string ERPVendorAddressCode { get; set; } = string.Empty;

        public string? ERPVendorAddressCodeDesc { get; set; }

        public string? ERPCustomerVendorAccountNo { get; set; }

        public string? ERPAdditionalVendorID { get; set; }

        public string? ERPVendorRemiteAddressCode { get; set; }

        public string ERPVendorAddress1 { get; set; } = string.Empty;

        public string? ERPVendorAddress2 { get; set; }

        public string? ERPVendorAddress3 { get; set; }

        public string ERPVendorCity { get; set; } = string.Empty;

        public string ERPVendorStateProvince { get; set; } = string.Empty;

        public string ERPVendorZipPostalCode { get; set; } = string.Empty;

        public string? ERPVendorCountryISOCode { get; set; }

        /// <summary>
        /// Starts as an empty sequence, so code that enumerates a submission built without invoices
        /// gets no items instead of a null.
        /// </summary>
        public IEnumerable<ErpInvoiceSubmit> Invoices { get; set; } = Enumerable.Empty<ErpInvoiceSubmit>();
    }
}
