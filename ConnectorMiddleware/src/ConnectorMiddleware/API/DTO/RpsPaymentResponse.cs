/*
 * Holds the reply for one payment: the master and batch identifiers, the ERP payment and batch
 * keys, and the optional RPS payment date, ID and method. It also carries a sequence of
 * RpsInvoiceResponse items. Json.NET maps each property to the camelCase name in its JsonProperty
 * attribute.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace ConnectorMiddleware.API.DTO {
    public class RpsPaymentResponse {
        public RpsPaymentResponse() { }

        [JsonProperty("paymentMasterId")]
        public Guid PaymentMasterId { get; set; }

        [JsonProperty("paymentBatchMasterId")]
        public Guid PaymentBatchMasterId { get; set; }

        [JsonProperty("erpPaymentId")]
        public Guid ErpPaymentId { get; set; }

        [JsonProperty("erpPaymentBatchId")]
        public string ErpPaymentBatchId { get; set; } = string.Empty;

        [JsonProperty("erpPaymentBatchGUID")]
        public Guid ErpPaymentBatchGUID { get; set; }

        [JsonProperty("rpsPaymentDate")]
        public DateTime? RpsPaymentDate { get; set; }

        [JsonProperty("rpsPaymentId")]
        public Guid? RpsPaymentId { get; set; }

        [JsonProperty("rpsPaymentMethod")]
        public string? RpsPaymentMethod { get; set; }

        /// <summary>
        /// Starts as an empty sequence, so a reply with no invoices still serializes an empty
        /// array.
        /// </summary>
        [JsonProperty("invoices")]
        public IEnumerable<RpsInvoiceResponse> Invoices { get; set; } = Enumerable.Empty<RpsInvoiceResponse>();
    }
}
