using System.Data.SqlClient;
using Zalvario.Meep.Connector;

/// <summary>
/// Checks connector behaviour when no database server answers.
/// </summary>
public class ConnectorTests {

    // Nothing listens on port 1, so the connection fails at once.
    private const string NoServer = "Data Source=127.0.0.1,1;Connect Timeout=2;User ID=sa;Password=x";

    [Fact]
    public void VendorMasterFileNeedsInitializeAndReportsConnectionErrors() {
        // Runs before Initialize, so the expected error text is the connector's current status
        // message.
        Assert.False(new VendorMasterFile().Generate(NoServer, "TWO", false, out string errorMessage));
        Assert.Equal(Connector.StatusMessage, errorMessage);

        string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Connector.Initialize(folder);
        Assert.True(Directory.Exists(folder));

        // After Initialize, the failed connection must give a SQL Server error and leave the new
        // folder empty, even with the changes option on.
        Assert.False(new VendorMasterFile().Generate(NoServer, "TWO", true, out errorMessage));
        Assert.Contains("SQL Server", errorMessage);
        Assert.Empty(Directory.GetFiles(folder));
        Directory.Delete(folder);
    }

    [Fact]
    public void ExclusiveAccessThrowsWhenNoServerAnswers() {
        // Getting exclusive access must fail with a SqlException when the connection cannot be
        // made, not by returning false.
        Assert.ThrowsAny<SqlException>(() => ConcurrencyController.GetExclusiveAccess(NoServer));
    }
}
