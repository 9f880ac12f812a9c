/*
 * Reads back one invoice of a payment response; a key missing from the JSON leaves its default,
 * such as Guid.Empty for an id.
 */
#nullable enable
using System;
using Newtonsoft.Json;

namespace ConnectorMiddleware.API.DTO {
    public class RpsInvoiceResponse {
        public RpsInvoiceResponse() { }

        [JsonProperty("erpPaymentId")]
        public Guid ErpPaymentId { get; set; }

        [JsonProperty("erpInvoiceId")]
        public Guid ErpInvoiceId { get; set; }

        [JsonProperty("erpInvoiceNumber")]
        public string ErpInvoiceNumber { get; set; } = string.Empty;
    }
}
