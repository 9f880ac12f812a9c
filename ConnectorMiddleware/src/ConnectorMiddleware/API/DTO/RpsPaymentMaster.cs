/*
 * Carries one payment as Json.NET serializes it, under camelCase property names. The
 * three-argument constructor copies the ERP fields of an ErpPaymentSubmit and turns each submitted
 * invoice into an RpsInvoiceMaster tied to this payment's ErpPaymentId. It leaves Id,
 * PaymentBatchMasterId, ErpPaymentBatchGUID and the Rps payment fields at their defaults, so
 * callers or deserialization must fill them in. The parameterless constructor lets Json.NET build
 * an empty instance and set properties from JSON.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace ConnectorMiddleware.API.DTO {
    public class RpsPaymentMaster {
        public RpsPaymentMaster() { }

        /// <summary>
        /// Reads source on its first line, so a null source throws NullReferenceException. Optional
        /// ERP fields pass through unchanged, even when null. ErpPaymentId is assigned before
        /// Invoices so the invoice projection has the payment's ID available.
        /// </summary>
        public RpsPaymentMaster(Guid enrollmentId, string erpPaymentBatchId, ErpPaymentSubmit source) {
            ErpPaymentId = source.ERPPaymentID;
            ErpPaymentBatchId = erpPaymentBatchId;
            EnrollmentId = enrollmentId;
            ErpBankId = source.ERPCompanyBankID;
            ErpPaymentNumber = source.ERPPaymentNumber;
            ErpPaymentAmount = source.ERPPaymentAmount;
            ErpPaymentCurrency = source.ERPPaymentCurrency;
            ErpSettlementCurrency = source.ERPSettlementCurrency;
            ErpVendorId = source.ERPVendorID;
            ErpVendorName = source.ERPVendorName;
            ErpVendorName2 = source.ERPVendorName2;
            ErpCompanyBranchId = source.ERPCompanyBranchID;
            ErpVendorAddressCode = source.ERPVendorAddressCode;
            ErpVendorAddressCodeDesc = source.ERPVendorAddressCodeDesc;
            ErpCustomerVendorAccountNo = source.ERPCustomerVendorAccountNo;
            ErpAdditionalVendorId = source.ERPAdditionalVendorID;
            ErpVendorRemiteAddressCode = source.ERPVendorRemiteAddressCode;
            ErpVendorAddress1 = source.ERPVendorAddress1;
            ErpVendorAddress2 = source.ERPVendorAddress2;
            ErpVendorAddress3 = source.ERPVendorAddress3;
            ErpVendorCity = source.ERPVendorCity;
            ErpVendorStateProvince = source.ERPVendorStateProvince;
            ErpVendorZipPostalCode = source.ERPVendorZipPostalCode;
            ErpVendorCountryIsoCode = source.ERPVendorCountryISOCode;

            // Select is deferred: each enumeration of Invoices builds fresh RpsInvoiceMaster
            // objects and reads this.ErpPaymentId at that moment, so a later change to
            // ErpPaymentId shows up in invoices built afterwards. A null source.Invoices makes
            // Select throw ArgumentNullException here.
            Invoices = source.Invoices.Select(p => new RpsInvoiceMaster(ErpPaymentId, p));
        }

        /// <summary>
        /// Not set by either constructor, so it stays Guid.Empty until assigned or deserialized.
        /// </summary>
        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("paymentBatchMasterId")]
        public Guid PaymentBatchMasterId { get; set; }

        [JsonProperty("erpPaymentId")]
        public Guid ErpPaymentId { get; set; }

        /// <summary>
        /// Non-nullable strings default to string.Empty, so a default-constructed instance has no
        /// null here, though a JSON null can still set one during deserialization.
        /// </summary>
        [JsonProperty("erpPaymentBatchId")]
        public string ErpPaymentBatchId { get; set; } = string.Empty;

        /// <summary>
        /// The constructor sets only the string batch ID, so this GUID stays Guid.Empty unless
        /// assigned separately.
        /// </summary>
        [JsonProperty("erpPaymentBatchGUID")]
        public Guid ErpPaymentBatchGUID { get; set; }

        [JsonProperty("enrollmentId")]
        public Guid EnrollmentId { get; set; }

        [JsonProperty("erpBankId")]
        public string ErpBankId { get; set; } = string.Empty;

        [JsonProperty("erpPaymentNumber")]
        public string ErpPaymentNumber { get; set; } = string.Empty;

        [JsonProperty("erpPaymentAmount")]
        public decimal ErpPaymentAmount { get; set; }

        [JsonProperty("erpPaymentCurrency")]
        public string ErpPaymentCurrency { get; set; } = string.Empty;

        [JsonProperty("erpSettlementCurrency")]
        public string ErpSettlementCurrency { get; set; } = string.Empty;

        [JsonProperty("erpVendorId")]
        public string ErpVendorId { get; set; } = string.Empty;

        [JsonProperty("erpVendorName")]
        public string ErpVendorName { get; set; } = string.Empty;

        [JsonProperty("erpVendorName2")]
        public string? ErpVendorName2 { get; set; }

        [JsonProperty("erpCompanyBranchId")]
        public string? ErpCompanyBranchId { get; set; }

        [JsonProperty("erpVendorAddressCode")]
        public string ErpVendorAddressCode { get; set; } = string.Empty;

        [JsonProperty("erpVendorAddressCodeDesc")]
        public string? ErpVendorAddressCodeDesc { get; set; }

        [JsonProperty("erpCustomerVendorAccountNo")]
        public string? ErpCustomerVendorAccountNo { get; set; }

        [JsonProperty("erpAdditionalVendorId")]
        public string? ErpAdditionalVendorId { get; set; }

        [JsonProperty("erpVendorRemiteAddressCode")]
        public string? ErpVendorRemiteAddressCode { get; set; }

        [JsonProperty("erpVendorAddress1")]
        public string ErpVendorAddress1 { get; set; } = string.Empty;

        [JsonProperty("erpVendorAddress2")]
        public string? ErpVendorAddress2 { get; set; }

        [JsonProperty("erpVendorAddress3")]
        public string? ErpVendorAddress3 { get; set; }

        [JsonProperty("erpVendorCity")]
        public string ErpVendorCity { get; set; } = string.Empty;

        [JsonProperty("erpVendorStateProvince")]
        public string ErpVendorStateProvince { get; set; } = string.Empty;

        [JsonProperty("erpVendorZipPostalCode")]
        public string ErpVendorZipPostalCode { get; set; } = string.Empty;

        [JsonProperty("erpVendorCountryIsoCode")]
        public string? ErpVendorCountryIsoCode { get; set; }

        /// <summary>
        /// The three Rps fields are nullable and left null by the constructor; a null value marks a
        /// field as not yet set.
        /// </summary>
        [JsonProperty("rpsPaymentDate")]
        public DateTime? RpsPaymentDate { get; set; }

        [JsonProperty("rpsPaymentId")]
        public Guid? RpsPaymentId { get; set; }

        [JsonProperty("rpsPaymentMethod")]
        public string? RpsPaymentMethod { get; set; }

        /// <summary>
        /// Defaults to an empty sequence, so a default-constructed payment serializes an empty
        /// invoices array rather than null.
        /// </summary>
        [JsonProperty("invoices")]
        public IEnumerable<RpsInvoiceMaster> Invoices { get; set; } = Enumerable.Empty<RpsInvoiceMaster>();
    }
}
