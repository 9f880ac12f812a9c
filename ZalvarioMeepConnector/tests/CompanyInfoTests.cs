/*
 * Checks how CompanyInfo splits a stored phone value: "61255501231234" gives number "6125550123"
 * and extension "1234". An all-zero extension gives an empty extension, and an empty or null phone
 * gives two empty strings.
 */
using Zalvario.Meep.Connector;

public class CompanyInfoTests {

    [Fact]
    public void SplitsGpPhoneIntoNumberAndExtension() {
        var company = new CompanyInfo { Phone1 = "61255501231234" };
        Assert.Equal(("6125550123", "1234"), (company.PhoneNumber, company.Extension));

        company.Phone1 = "61255501230000";
        Assert.Equal(("6125550123", ""), (company.PhoneNumber, company.Extension));

        company.Phone1 = "";
        Assert.Equal(("", ""), (company.PhoneNumber, company.Extension));

        company.Phone1 = null;
        Assert.Equal(("", ""), (company.PhoneNumber, company.Extension));
    }
}
