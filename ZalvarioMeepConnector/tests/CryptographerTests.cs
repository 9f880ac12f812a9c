/*
 * Checks that each Cryptographer code turns a fixed text into a fixed stored value and decrypts
 * that value back.
 */
using Zalvario.Meep.Connector;

public class CryptographerTests {

    // Values stored by earlier versions must still decrypt, so a fixed input keeps its ciphertext.
    [Theory]
    [InlineData(Cryptographer.Code.Clear, "secret value")]
    [InlineData(Cryptographer.Code.TripleDes128, "DhSEWcoBqsc1KvshXZtBVQ==")]
    [InlineData(Cryptographer.Code.Aes256, "UgyvLBf1UsXN6aMK8V5hwQ==")]
    public void EncryptsToTheStoredCiphertextAndBack(Cryptographer.Code cypher, string expected) {
        // For Clear the expected value is the input itself, so encrypting must return the text
        // unchanged.
        var cryptographer = new Cryptographer(cypher);
        Assert.Equal(expected, cryptographer.Encrypt("secret value"));
        Assert.Equal("secret value", cryptographer.Decrypt(expected));
    }

    [Fact]
    public void ClearDecryptTrims() {
        // Decrypting with Clear must also trim surrounding spaces.
        Assert.Equal("secret value", new Cryptographer(Cryptographer.Code.Clear).Decrypt("  secret value   "));
    }
}
