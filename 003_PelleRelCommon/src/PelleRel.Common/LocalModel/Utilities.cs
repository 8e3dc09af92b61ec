/*
 * Static helpers that build a URL query string from a name/value collection, strip whitespace from
 * a string, and turn parenthesised comma-separated RGB text into a colour.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Text;

namespace PelleRel.Common.LocalModel
{
    public static class Utilities
    {
        /// <summary>
        /// Appends "?" before the first pair and "&amp;" before each later one. Keys and values are
        /// escaped with Uri.EscapeDataString, and a null key becomes empty. For example, {a: "x y"}
        /// gives uri + "?a=x+y". An empty collection returns the uri unchanged.
        /// </summary>
        public static string AttachParameters(string uri, NameValueCollection parameters)
        {
            var query = new StringBuilder();
            string separator = "?";
            string val = "";
            for (int i = 0; i < parameters.Count; i++)
            {
                if (parameters[i].Contains(" "))
                {
                    // EscapeDataString turns spaces into %20, so they are swapped to form-style
                    // "+".
                    val = Uri.EscapeDataString(parameters[i]).Replace("%20", "+");
                }
                else
                {
                    val = Uri.EscapeDataString(parameters[i]);
                }
                query.Append(separator + Uri.EscapeDataString(parameters.AllKeys[i] ?? "") + "=" + val);
                separator = "&";
            }
            return uri + query;
        }

        public static string RemoveWhitespace(this string input)
        {
            return new string(input.ToCharArray()
                .Where(c => !Char.IsWhiteSpace(c))
                .ToArray());
        }

        /// <summary>
        /// "(10,20,30)" is trimmed, split into three parts and gives an opaque Color(10,20,30).
        /// Null input, or any count of parts other than three, falls back to Gray. Non-numeric
        /// parts make int.Parse throw.
        /// </summary>
        public static System.Drawing.Color ParseGarveviaColour(string colourString)
        {
            if (colourString != null)
            {
                string[] rgb = colourString.TrimStart('(').TrimEnd(')').Split(',');
                if (rgb.Length == 3)
                {
                    return System.Drawing.Color.FromArgb(int.Parse(rgb[0]), int.Parse(rgb[1]), int.Parse(rgb[2]));
                }
            }

            return System.Drawing.Color.Gray;
        }
    }
}
