/*
 * Checks the payment DTOs in both directions. The first test builds an ERP submission with two
 * invoices, turns it into an RpsPaymentMaster, compares the mapped fields as tuples and then reads
 * the serialized text through JObject, so the JSON key names are checked too. The second test
 * deserializes a fixed response JSON into RpsPaymentResponse, including a null id and an invoice
 * that has only a number.
 */
#nullable enable
using ConnectorMiddleware.API.DTO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class PaymentDtoTests {

    [Fact]
    public void ErpSubmissionBecomesRpsPaymentMaster() {
        // The second invoice sets no date, so its ERPInvoiceDate keeps the DateTime default; only
        // the first invoice's date is asserted.
        var submit = new ErpPaymentSubmit {
            ERPPaymentID = Guid.NewGuid(), ERPCompanyBankID = "BANK", ERPPaymentNumber = "PMT-7", ERPPaymentAmount = 150.25m,
            ERPVendorID = "ACME", ERPVendorName2 = "Acme Two", ERPVendorCountryISOCode = "US",
            Invoices = new[] {
                new ErpInvoiceSubmit { ERPInvoiceID = Guid.NewGuid(), ERPInvoiceNumber = "INV-1", ERPInvoiceDate = new DateTime(2026, 11, 2), ERPInvoiceAmount = 100m },
                new ErpInvoiceSubmit { ERPInvoiceID = Guid.NewGuid(), ERPInvoiceNumber = "INV-2", ERPInvoiceAmount = 50.25m }
            }
        };
        var enrollmentId = Guid.NewGuid();

        var master = new RpsPaymentMaster(enrollmentId, "BATCH-1", submit);

        // A single tuple comparison checks every renamed field at once, so one failure shows all
        // the expected and actual values.
        Assert.Equal((submit.ERPPaymentID, "BATCH-1", enrollmentId, "BANK", "PMT-7", 150.25m, "ACME", "Acme Two", "US"),
            (master.ErpPaymentId, master.ErpPaymentBatchId, master.EnrollmentId, master.ErpBankId, master.ErpPaymentNumber,
             master.ErpPaymentAmount, master.ErpVendorId, master.ErpVendorName2, master.ErpVendorCountryIsoCode));
        // The invoices must stay in submission order, INV-1 then INV-2.
        Assert.Equal(new[] { "INV-1", "INV-2" }, master.Invoices.Select(i => i.ErpInvoiceNumber));
        // Each invoice must carry the parent payment's id, which RpsInvoiceMaster gets through its
        // constructor.
        Assert.All(master.Invoices, i => Assert.Equal(submit.ERPPaymentID, i.ErpPaymentId));
        RpsInvoiceMaster first = master.Invoices.First();
        Assert.Equal((submit.Invoices.First().ERPInvoiceID, new DateTime(2026, 11, 2), 100m), (first.ErpInvoiceId, first.ErpInvoiceDate, first.ErpInvoiceAmount));

        // Parsing the serialized string checks the keys actually written, not the property names.
        JObject json = JObject.Parse(JsonConvert.SerializeObject(master));
        Assert.Equal(submit.ERPPaymentID, (Guid)json["erpPaymentId"]!);
        // The key invoices must hold an array, and its second element is INV-2.
        Assert.Equal("INV-2", (string?)json["invoices"]![1]!["erpInvoiceNumber"]);
    }

    [Fact]
    public void RpsResponseReadsBack() {
        // The JSON has a null rpsPaymentId and a second invoice with only erpInvoiceNumber, to
        // test nullable values and missing keys.
        const string json = """
            { "erpPaymentId": "5b0c7a52-1f0e-4a8e-9d4b-2f6a3c1d9e01", "erpPaymentBatchId": "BATCH-1", "rpsPaymentId": null,
              "rpsPaymentMethod": "ACH", "rpsPaymentDate": "2026-12-01T00:00:00",
              "invoices": [
                { "erpPaymentId": "5b0c7a52-1f0e-4a8e-9d4b-2f6a3c1d9e01", "erpInvoiceId": "0d8e1f3a-6b2c-4c1e-8a7f-3e5d2b9c4a10", "erpInvoiceNumber": "INV-1" },
                { "erpInvoiceNumber": "INV-2" } ] }
            """;

        var response = JsonConvert.DeserializeObject<RpsPaymentResponse>(json)!;

        var paymentId = Guid.Parse("5b0c7a52-1f0e-4a8e-9d4b-2f6a3c1d9e01");
        // The null JSON value must become a null Guid?, and the date string must become the
        // matching DateTime.
        Assert.Equal((paymentId, "BATCH-1", (Guid?)null, "ACH", (DateTime?)new DateTime(2026, 12, 1)),
            (response.ErpPaymentId, response.ErpPaymentBatchId, response.RpsPaymentId, response.RpsPaymentMethod, response.RpsPaymentDate));
        Assert.Equal(new[] { "INV-1", "INV-2" }, response.Invoices.Select(i => i.ErpInvoiceNumber));
        RpsInvoiceResponse first = response.Invoices.First();
        // Only the first invoice is checked for ids, since the second has none in the JSON.
        Assert.Equal((paymentId, Guid.Parse("0d8e1f3a-6b2c-4c1e-8a7f-3e5d2b9c4a10")), (first.ErpPaymentId, first.ErpInvoiceId));
    }
}
