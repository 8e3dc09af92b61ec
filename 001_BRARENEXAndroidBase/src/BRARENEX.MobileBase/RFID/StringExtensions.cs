using System;

namespace BRARENEX.MobileBase.RFID
{
    /// <summary>
    /// Tag EPCs and TIDs are sent notated in hexadecimal, so we need to do some processing to convert ASCII strings into these notations
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Checks if the hexadecimal notated string contains ony printable ascii characters (characters between 32 and 126)
        /// </summary>
        /// <param name="_That"> Hexadecimal notated string to check </param>
        /// <returns>Returns true if the hexadecimal notated string contains only ascii printable characters, otherwise returns false.</returns>
        public static bool IsAscii(this string _That)
        {
            // Empty input also returns false, because ToAscii returns empty for it.
            return !string.IsNullOrEmpty(ToAscii(_That));
        }

        /// <summary>
        /// Convert a hexadecimal notated string to the ascii string it represents.
        /// </summary>
        /// <param name="_That"> String to convert</param>
        /// <returns>Will return an empty string if one of the charactes is not valid in ascii notation (character value 32-126)</returns>
        public static string ToAscii(this string _That)
        {
            try
            {
                string ascii = string.Empty;
                // Reads two hex digits per character. A null or odd-length input throws, and the
                // catch below turns that into an empty result.
                for (int i = 0; i < _That.Length; i += 2)
                {
                    uint character = Convert.ToUInt32(_That.Substring(i, 2), 16);
                    // One byte outside 32..126 rejects the whole string instead of being skipped.
                    if (character < 32 || character >= 127)
                    {
                        // tidier than a regex
                        return string.Empty;
                    }
                    ascii += Convert.ToChar(character);
                }

                return ascii;
            }
            catch (Exception ex)
            {
                // The failure is only written to the console, and the caller just gets an empty
                // string.
                Console.WriteLine(ex.Message);
            }

            return string.Empty;
        }

        public static string ToHex(this string _That)
        {
            try
            {
                string hex = string.Empty;

                char[] values = _That.ToCharArray();
                foreach (char letter in values)
                {
                    int value = Convert.ToInt32(letter);
                    // Digits are not padded, so a tab (9) gives "9" and 'A' (65) gives "41". Only
                    // characters 16-255 produce the two-digit pairs that ToAscii reads.
                    string hexOutput = String.Format("{0:X}", value).ToLower();
                    hex += hexOutput;
                }

                return hex;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return String.Empty;
        }
    }
}
