/*
 * Checks MediaHelper's archive calls and its size text. The zip test builds a temporary folder
 * with a nested file, zips it at level 6 with and without a password, extracts it elsewhere and
 * compares the contents; the size test compares the text given for byte counts.
 */
using System.IO;
using BRARENEX.MobileBase.Media;
using Xunit;

namespace PelleRel.Tests.Library
{
    /// <summary>
    /// The archive the disconnected export writes and the import reads (MediaHelper), and the file sizes shown on attachments.
    /// </summary>
    public class MediaHelperTests
    {
        [Theory]
        [InlineData(null)]
        [InlineData("s3cret")]
        public void Zip_RoundTripsAFolder(string? password)
        {
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string source = Path.Combine(root, "source"), target = Path.Combine(root, "target");
            Directory.CreateDirectory(Path.Combine(source, "sub"));
            File.WriteAllText(Path.Combine(source, "a.json"), "{\"a\":1}");
            File.WriteAllText(Path.Combine(source, "sub", "b.txt"), "b");
            string zip = Path.Combine(root, "export.zip");

            // The same password, or none, is given to both the create and the extract call.
            MediaHelper.CreateZip(zip, source, 6, password);
            MediaHelper.ExtractZipFile(zip, target, password);

            Assert.Equal("{\"a\":1}", MediaHelper.ReadFile(Path.Combine(target, "a.json")));
            Assert.Equal("b", MediaHelper.ReadFile(Path.Combine(target, "sub", "b.txt")));
            Directory.Delete(root, true);
        }

        [Theory]
        [InlineData(0L, "0B")]
        [InlineData(1536L, "1.5KB")]
        [InlineData(5L * 1024 * 1024, "5MB")]
        public void FromBytesToString_UsesTheLargestUnit(long bytes, string expected)
        {
            // 1536 / 1024 = 1.5, so the text is in KB; 5 × 1024 × 1024 bytes is exactly 5MB.
            // Commas become points so cultures with a decimal comma pass too.
            Assert.Equal(expected, bytes.FromBytesToString().Replace(',', '.'));
        }
    }
}
