/*
 * Provides small, stateless conversion extensions: Json.NET round-tripping, bulk adds to an
 * ObservableCollection, lenient number parsing, parsing currency-like text, double formatting by
 * chosen culture, and Turkish phone number formatting.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Web;

namespace BookstoreApp.Utils
{
    public static class ConvertUtil
    {
        public static T FromJson<T>(this string value)
        {
            return JsonConvert.DeserializeObject<T>(value);
        }

        public static string ToJson(this object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// Adds the items one at a time, so the collection raises a CollectionChanged event for
        /// each one.
        /// </summary>
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> values)
        {
            foreach (var item in values)
            {
                collection.Add(item);
            }
        }

        /// <summary>
        /// Null, empty or unparseable text gives defaultValue. Parsing follows the current
        /// culture's integer rules.
        /// </summary>
        public static int ToIntOrDefault(this string value, int defaultValue = 0)
        {
            if (string.IsNullOrEmpty(value)) return defaultValue;
            return int.TryParse(value, out int result) ? result : defaultValue;
        }

        public static double ToDoubleOrDefault(this string value, double defaultValue)
        {
            if (string.IsNullOrEmpty(value)) return defaultValue;
            return System.Convert.ToDouble(value);
        }

        public static double CurrencyToDouble(this string value)
        {
            var i = value.Length - 3; // I am expecting to have exactly 2 characters after decimal point.

            // Example: "1.234,56" has length 8, so i = 5 and value[5] is ','. whole takes the
            // digits of "1.234", which is 1234, and frac is 56/100, giving 1234.56. Either
            // separator character works, because only its position is checked.
            if (i > 0 && (char.IsPunctuation(value[i])))
            {
                // Get only the integer part without punctuation and everything after the second to last character. 
                var whole = System.Convert.ToInt32(new string(value.Remove(i)
                                                                    .Where(char.IsDigit)
                                                                    .ToArray()));
                // Get the last two characters. 
                var frac = System.Convert.ToDouble(value.Substring(i + 1)) / 100.0;

                return whole + frac;
            }
            else
            {
                // When there is no separator three places from the end, all digits are joined, so
                // "1.234" gives 1234.
                return System.Convert.ToInt32(new string(value.Where(char.IsDigit).ToArray()));
            }
        }

        /// <summary>
        /// For 1234.5, true (en-US) gives "1234.5" and false (tr-TR) gives "1234,5".
        /// </summary>
        public static string ToString(this double value, bool seperateWithDot)
        {
            if (seperateWithDot)
            {
                var customCulture = CultureInfo.GetCultureInfo("en-US");
                return value.ToString(customCulture);
            }
            else
            {
                var customCulture = CultureInfo.GetCultureInfo("tr-TR");
                return value.ToString(customCulture);
            }
        }

        /// <summary>
        /// Example: "532 123 45 67" loses its spaces to become "5321234567", gains a leading 0, and
        /// the inserts at 4, 8 and 11 give "0532 123 45 67". A "90" prefix has its leading 9s
        /// trimmed instead. Values that are not 11 characters long come back without spaces or
        /// dashes, otherwise unchanged.
        /// </summary>
        public static string FormatPhoneNumber(this string phoneNumber)
        {
            var value = phoneNumber.Replace(" ", "").Replace("-", "");
            if (value.StartsWith("5")) value = "0" + value;
            else if (value.StartsWith("90")) value = value.TrimStart('9');
            if (value.Length == 11)
            {
                value = value.Insert(4, " ")
                             .Insert(8, " ")
                             .Insert(11, " ");
            }
            return value;
        }

    }
}
