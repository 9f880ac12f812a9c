/*
 * Carries one invoice of an ERP payment submission: its id, number, date and amount.
 */
#nullable enable
using System;

namespace ConnectorMiddleware.API.DTO {
    public class ErpInvoiceSubmit {
        public Guid ERPInvoiceID { get; set; }

        public string ERPInvoiceNumber { get; set; } = string.Empty;

        public DateTime ERPInvoiceDate { get; set; }

        public decimal ERPInvoiceAmount { get; set; }
    }
}
