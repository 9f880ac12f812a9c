/*
 * Small command-line tool that runs the library's features by hand. The first argument picks a
 * command, and each case guard also checks the argument count, so a wrong count falls through to
 * the usage text.
 */
using ConnectorMiddleware.API.DTO;
using Newtonsoft.Json;
using Zalvario.Meep.Connector;

switch (args.FirstOrDefault()) {
    case "encrypt" when args.Length == 3:
        // Enum.Parse takes the code name, for example Aes256, and throws on an unknown name.
        Console.WriteLine(new Cryptographer(Enum.Parse<Cryptographer.Code>(args[1])).Encrypt(args[2]));
        break;
    case "decrypt" when args.Length == 3:
        Console.WriteLine(new Cryptographer(Enum.Parse<Cryptographer.Code>(args[1])).Decrypt(args[2]));
        break;
    case "payment" when args.Length == 4:
        // Reads an ERP submission from a file and prints the RPS payment built from it with the
        // given enrollment id and batch id.
        var submit = JsonConvert.DeserializeObject<ErpPaymentSubmit>(File.ReadAllText(args[1]));
        Console.WriteLine(JsonConvert.SerializeObject(new RpsPaymentMaster(Guid.Parse(args[2]), args[3], submit), Formatting.Indented));
        break;
    case "response" when args.Length == 2:
        var response = JsonConvert.DeserializeObject<RpsPaymentResponse>(File.ReadAllText(args[1]));
        // A null id or date prints as empty text.
        Console.WriteLine($"RPS payment {response.RpsPaymentId} by {response.RpsPaymentMethod} on {response.RpsPaymentDate:yyyy-MM-dd}");
        foreach (RpsInvoiceResponse invoice in response.Invoices) {
            Console.WriteLine($"  invoice {invoice.ErpInvoiceNumber}");
        }
        break;
    case "company" when args.Length == 3:
        // The factory returns a closed connection; the code opens it and the using block disposes
        // it.
        using (var connection = ConnectionFactory.GetConnection(args[1])) {
            connection.Open();
            Console.WriteLine(JsonConvert.SerializeObject(CompanyInfo.GetCompany(connection, args[2]), Formatting.Indented));
        }
        break;
    // A fifth argument must be exactly "changes"; it turns on the changes-only file.
    case "vendors" when args.Length == 4 || (args.Length == 5 && args[4] == "changes"):
        // Initialize creates the output folder and must run before the file is generated.
        Connector.Initialize(args[3]);
        bool generated = new VendorMasterFile().Generate(args[1], args[2], args.Length == 5, out string errorMessage);
        Console.WriteLine($"Generated: {generated} {errorMessage}");
        break;
    case "lock" when args.Length == 3:
        // The session id is set before the lock is requested.
        ConcurrencyController.SessionId = int.Parse(args[2]);
        bool locked = ConcurrencyController.GetExclusiveAccess(args[1]);
        Console.WriteLine($"Exclusive access: {locked}");
        // Access is released only when it was granted.
        if (locked) {
            ConcurrencyController.ReleaseExclusiveAccess(args[1]);
        }
        break;
    default:
        Console.WriteLine("""
            usage: dotnet run --project example -- <command>
              encrypt <Clear|TripleDes128|Aes256> <text>
              decrypt <Clear|TripleDes128|Aes256> <text>
              payment <erp-payment.json> <enrollment-guid> <erp-batch-id>
              response <rps-response.json>
              company <connection-string> <db-name>
              vendors <connection-string> <db-name> <output-folder> [changes]
              lock <connection-string> <session-id>
            """);
        break;
}
