/*
 * One export row holding a code, a barcode and an asset code.
 */
namespace GalmeVio.Model
{
    public class ExportListItem
    {
        public string Code { get; set; }
        public string Barcode { get; set; }
        public string AssetCode { get; set; }
    }
}
