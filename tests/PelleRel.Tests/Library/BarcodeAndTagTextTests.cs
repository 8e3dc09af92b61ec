using BRARENEX.MobileBase;
using BRARENEX.MobileBase.RFID;
using Xunit;

namespace PelleRel.Tests.Library
{
    /// <summary>
    /// How scanned barcodes are cleaned (BarcodeHelper) and how RFID tag IDs read as text (StringExtensions).
    /// </summary>
    public class BarcodeAndTagTextTests
    {
        [Theory]
        [InlineData("\u0002ABC123\r\n", "ABC123")]   // control characters before the code are dropped, the code ends at the first after it
        [InlineData("PLAIN-01", "PLAIN-01")]
        [InlineData(null, null)]
        public void StripUnprintable_KeepsTheCodeOnly(string? input, string? expected)
        {
            // A null scan passes through as null, not as an empty string.
            Assert.Equal(expected, BarcodeHelper.StripUnprintable(input));
        }

        [Theory]
        [InlineData("41424331", "ABC1", true)]
        [InlineData("E28011700000020A", "", false)]
        public void ToAscii_ReadsPrintableTagsOnly(string tagHex, string expected, bool isAscii)
        {
            // If any byte of a tag is not printable, ToAscii gives an empty string and IsAscii is
            // false.
            Assert.Equal(expected, tagHex.ToAscii());
            Assert.Equal(isAscii, tagHex.IsAscii());
        }

        [Fact]
        public void ToHex_WritesTheTagOfAText()
        {
            // The test does not fix the case of the hex digits, so they are upper-cased before
            // comparing. The second check is the round trip back to text.
            Assert.Equal("41424331", "ABC1".ToHex().ToUpperInvariant());
            Assert.Equal("ABC1", "ABC1".ToHex().ToAscii());
        }
    }
}
