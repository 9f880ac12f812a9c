/*
 * Outgoing form of one invoice, filled from an ErpInvoiceSubmit and tagged with the id of the
 * payment that contains it.
 */
#nullable enable
using System;
using Newtonsoft.Json;

namespace ConnectorMiddleware.API.DTO {
    public class RpsInvoiceMaster {
        /// <summary>
        /// The parameterless constructor lets a JSON deserializer create the object before it sets
        /// the properties.
        /// </summary>
        public RpsInvoiceMaster() { }

        /// <summary>
        /// Copies the four invoice fields from source and adds the parent payment id, so each
        /// invoice in the output can be matched to its payment.
        /// </summary>
        public RpsInvoiceMaster(Guid erpPaymentId, ErpInvoiceSubmit source) {
            ErpPaymentId = erpPaymentId;
            ErpInvoiceId = source.ERPInvoiceID;
            ErpInvoiceNumber = source.ERPInvoiceNumber;
            ErpInvoiceDate = source.ERPInvoiceDate;
            ErpInvoiceAmount = source.ERPInvoiceAmount;
        }

        /// <summary>
        /// Fixed camel-case names set the JSON keys whatever naming settings the serializer uses.
        /// </summary>
        [JsonProperty("erpPaymentId")]
        public Guid ErpPaymentId { get; set; }

        [JsonProperty("erpInvoiceId")]
        public Guid ErpInvoiceId { get; set; }

        [JsonProperty("erpInvoiceNumber")]
        public string ErpInvoiceNumber { get; set; } = string.Empty;

        [JsonProperty("erpInvoiceDate")]
        public DateTime ErpInvoiceDate { get; set; }

        [JsonProperty("erpInvoiceAmount")]
        public decimal ErpInvoiceAmount { get; set; }
    }
}
