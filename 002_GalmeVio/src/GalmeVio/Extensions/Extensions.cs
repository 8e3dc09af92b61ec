/*
 * Static helpers that turn loose input, either text or boxed objects, into minutes, numbers,
 * dates, chars and enum values. Most of them return zero, null, a space or a given default instead
 * of throwing. Member column names are read from a DataMapping attribute by reflection, and
 * in-memory lists are paged into PageData. ToEnum without a default builds its error text with
 * FormatWith.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GalmeVio.Model;

namespace GalmeVio.Extensions
{
    public static class Extensions
    {
        /// <summary>
        /// Returns whole minutes from "H", "H:M" or "H:M:S" text; a trailing " am" or " pm" is
        /// removed and never shifts the hour. Example: "1:30:45 PM" becomes "1:30:45", giving 1*60
        /// + 30 = 90 plus 45/60, which integer division makes 0, so 90. Null or empty text and four
        /// or more parts all give 0, and an unparsable part counts as 0 because TryParse leaves it
        /// 0.
        /// </summary>
        public static int ParseTimeSpent(string timeSpentString)
        {
            var timeSpent = 0;
            if (!string.IsNullOrEmpty(timeSpentString))
            {
                int minutes = 0;

                int hours = 0;
                int seconds = 0;

                timeSpentString = timeSpentString.ToLower().Replace(" am", "");
                timeSpentString = timeSpentString.ToLower().Replace(" pm", "");

                var timeMatch = timeSpentString.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                if (timeMatch.Length == 1)
                {
                    int.TryParse(timeMatch[0], out hours);
                }
                else if (timeMatch.Length == 2)
                {
                    int.TryParse(timeMatch[0], out hours);
                    int.TryParse(timeMatch[1], out minutes);
                }
                else if (timeMatch.Length == 3)
                {
                    int.TryParse(timeMatch[0], out hours);
                    int.TryParse(timeMatch[1], out minutes);
                    int.TryParse(timeMatch[2], out seconds);
                }

                // Negative hours are not converted, so "-1:30" yields 30.
                if (hours > 0)
                {
                    minutes += hours * 60;
                }

                timeSpent = minutes + seconds / 60;
            }

            return timeSpent;
        }

        /// <summary>
        /// Uses the current culture with the default number style, so text with a currency symbol
        /// fails; failing or empty input returns 0.
        /// </summary>
        public static decimal ParseCurrency(string currencyString)
        {
            decimal currency = default(decimal);
            if (!string.IsNullOrEmpty(currencyString))
            {
                decimal.TryParse(currencyString, out currency);
            }
            return currency;
        }

        public static double ParseDouble(string doubleString)
        {
            double value = 0;
            if (!string.IsNullOrEmpty(doubleString))
            {
                double.TryParse(doubleString, out value);
            }
            return value;
        }

        /// <summary>
        /// Trimmed, case-insensitive parse into T. Any ArgumentException, including one raised
        /// because T is not an enum type, falls back to defaultValue, and so does null or empty
        /// text.
        /// </summary>
        public static T ToEnum<T>(this string target, T defaultValue)
                where T : IComparable, IFormattable
        {
            T result = defaultValue;
            if (!string.IsNullOrEmpty(target))
            {
                try
                {
                    result = (T)Enum.Parse(typeof(T), target.Trim(), true);
                }
                catch (ArgumentException) { }
            }
            return result;
        }

        /// <summary>
        /// Same parse without a fallback: null, empty or unmatched text throws a plain Exception
        /// whose message is G.ConvertErrorMsg filled with the text and the type. The parse error is
        /// kept as the inner exception when there is one.
        /// </summary>
        public static T ToEnum<T>(this string target) where T : IComparable, IFormattable
        {
            if (!string.IsNullOrEmpty(target))
            {
                try
                {
                    return (T)Enum.Parse(typeof(T), target.Trim(), true);
                }
                catch (ArgumentException ex)
                {
                    throw new Exception(G.ConvertErrorMsg.FormatWith(target, typeof(T)), ex);
                }
            }

            throw new Exception(G.ConvertErrorMsg.FormatWith(target, typeof(T)));
        }

        public static string FormatWith(this string target, params object[] args)
        {
            return string.Format(target, args);
        }

        /// <summary>
        /// Matches the attribute type exactly, so a subclass of DataMapping is not counted; a null
        /// member gives false.
        /// </summary>
        public static bool HasDataMappingAttribute(this MemberInfo property)
        {
            if (property == null) return false;

            return property.GetCustomAttributes(false).FirstOrDefault(m => m.GetType() == typeof(DataMapping)) != null;
        }

        /// <summary>
        /// Gives DataMapping's FullName when the attribute is present, otherwise the member's own
        /// name, and an empty string for null. ShortColumnName follows the same rule with
        /// ShortName.
        /// </summary>
        public static string ColumnName(this MemberInfo property)
        {
            if (property == null) return "";

            var attribute = property.GetCustomAttributes(false).FirstOrDefault(m => m.GetType() == typeof(DataMapping));

            if (attribute != null)
            {
                return ((DataMapping)attribute).FullName;
            }

            return property.Name;
        }

        public static string ShortColumnName(this MemberInfo property)
        {
            if (property == null) return "";

            var attribute = property.GetCustomAttributes(false).FirstOrDefault(m => m.GetType() == typeof(DataMapping)) as DataMapping;

            if (attribute != null)
                return attribute.ShortName;

            return property.Name;
        }

        public static List<string> Names(this Type source)
        {
            return Enum.GetNames(source).ToList();
        }

        /// <summary>
        /// Pads to at least four digits: 42 gives "0042", while 12345 stays "12345".
        /// </summary>
        public static string BuildCode(this int value)
        {
            return value.ToString().PadLeft(4, '0');
        }

        /// <summary>
        /// Pages with a zero-based page index. Example: 25 items, pageSize 10 and page 2 give
        /// TotalPages = ceil(2.5) = 3 and Data holding items 20 to 24. A page past the end gives
        /// empty Data with the same totals. A pageSize of zero or less returns one page with a copy
        /// of every item and PageSize equal to the count.
        /// </summary>
        public static PageData<T> LatePaging<T>(this List<T> data, int page, int pageSize)
        {
            PageData<T> pages;

            //ADD PAGING IF REQUIRED
            if (pageSize > 0)
                pages = new PageData<T>()
                        {
                            TotalRecords = data.Count,
                            TotalPages = pageSize == 0 ? 0 : (int)Math.Ceiling(((double)data.Count / (double)pageSize)),
                            PageSize = pageSize,
                            CurrentPage = page,
                            Data = data.Skip((page * pageSize)).Take(pageSize).ToList()
                        };
            else
                pages = new PageData<T>()
                {
                    TotalRecords = data.Count,
                    TotalPages = 1,
                    PageSize = data.Count,
                    CurrentPage = 0,
                    Data = data.ToList()
                };

            return pages;
        }

        /// <summary>
        /// Returns the last length characters; a length above the string's length, or below zero,
        /// makes Substring throw.
        /// </summary>
        public static string RightString(this string value, int length)
        {
            return value.Substring(value.Length - length);
        }

        /// <summary>
        /// Copies the paging totals unchanged and boxes each item into a new list, giving a
        /// PageData&lt;object&gt; for any item type.
        /// </summary>
        public static PageData<object> ToObjectPage<T>(this PageData<T> page)
        {
            return new PageData<object>()
            {
                CurrentPage = page.CurrentPage,
                PageSize = page.PageSize,
                TotalPages = page.TotalPages,
                TotalRecords = page.TotalRecords,
                Data = page.Data.Cast<object>().ToList()
            };
        }

        /// <summary>
        /// Null, blank or unparsable values give null; otherwise the ToString text is parsed with
        /// the current culture. ParseHcTime follows the same steps.
        /// </summary>
        public static DateTime? ParseHcDate(this object value)
        {
            if (value == null)
                return null;
            else if (string.IsNullOrEmpty(value.ToString().Trim()))
                return null;
            else
            {
                DateTime dt;
                if (DateTime.TryParse(value.ToString(), out dt))
                    return dt;
                else
                    return null;
            }
        }

        public static DateTime? ParseHcTime(this object value)
        {
            if (value == null)
                return null;
            else if (string.IsNullOrEmpty(value.ToString().Trim()))
                return null;
            else
            {
                DateTime dt;
                if (DateTime.TryParse(value.ToString(), out dt))
                    return dt;
                else
                    return null;
            }
        }

        /// <summary>
        /// Returns the first character of the untrimmed text, so " x" gives a space although its
        /// trimmed text is not blank. Null or blank input also gives a space.
        /// </summary>
        public static char ParseChar(this object value)
        {
            if (value == null)
                return ' ';
            else if (string.IsNullOrEmpty(value.ToString().Trim()))
                return ' ';
            else if (!string.IsNullOrEmpty(value.ToString().Trim()))
            {
                char[] strArray = value.ToString().ToCharArray();
                return strArray[0];
            }
            else
                return ' ';
        }

        /// <summary>
        /// NumberStyles.Currency in the current culture accepts a currency symbol, thousands
        /// separators and parentheses for negatives. Any parse exception is swallowed and gives
        /// null.
        /// </summary>
        public static decimal? ParseDecimal(this object value)
        {
            if (value == null)
                return null;
            else if (string.IsNullOrEmpty(value.ToString().Trim()))
                return null;
            else
            {
                try
                {
                    return decimal.Parse(value.ToString(), System.Globalization.NumberStyles.Currency);
                }
                catch { }

                return null;
            }
        }

        /// <summary>
        /// This method, ParseLong and ParseInt all return null for null, blank or unparsable text,
        /// and for values outside the target type's range. Called as an extension, even on a
        /// string, this overload runs. A static call with a string argument binds to the
        /// ParseDouble above, which returns 0 instead of null.
        /// </summary>
        public static double? ParseDouble(this object value)
        {
            if (value == null)
                return null;
            else if (string.IsNullOrEmpty(value.ToString().Trim()))
                return null;
            else
            {
                double d;
                if (double.TryParse(value.ToString(), out d))
                    return d;
                else
                    return null;
            }
        }

        public static long? ParseLong(this object value)
        {
            if (value == null)
                return null;
            else if (string.IsNullOrEmpty(value.ToString().Trim()))
                return null;
            else
            {
                long l;
                if (long.TryParse(value.ToString(), out l))
                    return l;
                else
                    return null;
            }
        }

        public static int? ParseInt(this object value)
        {
            if (value == null)
                return null;
            else if (string.IsNullOrEmpty(value.ToString().Trim()))
                return null;
            else
            {
                int i;
                if (int.TryParse(value.ToString(), out i))
                    return i;
                else
                    return null;
            }
        }
    }
}
