/*
 * Checks CryptoHelper's string round trip: the stored text differs from the plain text and
 * decrypts back to it, and null decrypts to an empty string.
 */
using DSS.CryptionLibrary;
using Xunit;

namespace DorviRel.Tests.CryptionLibrary
{
    // CryptoHelper keeps its key under XDG_CONFIG_HOME, which the option tests move.
    [Collection("UtilDataManager")]
    public class CryptoHelperTests
    {
        [Fact]
        public void RoundTripGivesTheSameValue()
        {
            string stored = CryptoHelper.EncryptString("folder pass 1");
            // Only inequality is checked; the exact stored form is left open.
            Assert.NotEqual("folder pass 1", stored);
            Assert.Equal("folder pass 1", CryptoHelper.DecryptString(stored));
            Assert.Equal(string.Empty, CryptoHelper.DecryptString(null));
        }
    }
}
