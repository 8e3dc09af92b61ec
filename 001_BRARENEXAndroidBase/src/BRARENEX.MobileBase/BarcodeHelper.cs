using System.Text;

namespace BRARENEX.MobileBase
{
    public static class BarcodeHelper
    {
        /// <summary>
        /// Takes a string and strips out any unprintable characters and everything after them.
        /// </summary>
        /// <param name="_InputString">Input string eg. barcode</param>
        /// <returns>Processed string.</returns>
        public static string StripUnprintable(string _InputString)
        {
            if (_InputString == null)
            {
                return null;
            }

            var s = new StringBuilder();
            var firstChar = true;
            for (var i = 0; i < _InputString.Length; ++i)
            {
                var ch = _InputString[i];
                if (!char.IsControl(ch))
                {
                    s.Append(ch);
                    firstChar = false;
                    continue;
                }

                // Received a control character
                if (firstChar)
                {
                    // Dump any control characters prior to scanned code.
                    continue;
                }

                // Received a control character after the code.
                break;
            }

            return s.ToString();
        }
    }
}
