// Stand-in for ZXing.Net.Mobile: the scanner type a field is declared with (the app scans through Play services Vision).
namespace ZXing.Mobile
{
    /// <summary>
    /// Has no members, unlike the library's scanner with its Scan methods.
    /// </summary>
    public class MobileBarcodeScanner
    {
    }
}
