/*
 * Provides string and control extensions: Turkish entity and URL conversions, number extraction,
 * thread-aware invoking for WinForms controls, null-tolerant string equality, and adding to a list
 * without duplicates.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace BookstoreApp.Utils
{
    public static class ExtensionMethods
    {

        public static string ToTurkishEncoding(this string text)
        {
            var turkishCheracters = new string[]{ "&#305;", "&#287;", "&#304;", "&#286;", "&#231;", "&#199;", "&#351;", "&#350;", "&#246;", "&#214;", "&#252;", "&#220;", "&#39;" ,"&#216;"};
            var trCharacters = new string[] {"ı","ğ","İ","Ğ","ç","Ç","ş","Ş","ö","Ö","ü","Ü","'","Ø"};
            // The arrays are parallel: the entity at index i becomes the character at the same
            // index. Entities not listed stay as they are.
            for (int i = 0; i < turkishCheracters.Length; i++)
            {
                text = text.Replace(turkishCheracters[i], trCharacters[i]);
            }
            return text;
        }

        public static string UrlEncode(this string value)
        {
            var turkishCheracters = new string[] { " " , "ş", "Ş", "İ", "Ğ", "ç", "Ç", "ı", "ğ", "ö", "Ö", "ü", "Ü" };
            var trCharacters = new string[] { "+", "%FE", "%DE", "%DD", "%D0", "%E7", "%C7", "%FD", "%F0", "%F6", "%D6", "%FC", "%DC" };

            // A space becomes "+" and each listed letter becomes the escape at the same index, so
            // "şu an" gives "%FEu+an". No other character is escaped, not even '%', '&' or '+'.
            for (int i = 0; i < turkishCheracters.Length; i++)
            {
                value = value.Replace(turkishCheracters[i], trCharacters[i]);
            }
            return value;
        }

        public static string RemoveLetters(this string value)
        {
            // Returns the first run of digits, commas and dots, so "Fiyat: 12,50 TL" gives
            // "12,50". With no such run, the input comes back whole.
            var re = new Regex(@"([\d,.]+)");
            var mo = re.Match(value);
            if (mo.Success)
                return mo.Groups[1].Value;
            return value;
        }


        public static void InvokeOnUiThreadIfRequired(this Control control, Action action)
        {
            // The action is dropped silently if the control is going away or has no handle, since
            // BeginInvoke needs a handle.
            if (control.Disposing || control.IsDisposed || !control.IsHandleCreated)
                return;

            if (control.InvokeRequired)
            {
                // BeginInvoke posts the action and returns without waiting for it to run.
                control.BeginInvoke(action);
                return;
            }
            action();
        }

        public static bool Compare(this string value,string otherValue)
        {
            // Treats null and empty as equal. Otherwise it compares with ordinal string equality.
            if (string.IsNullOrEmpty(value) && string.IsNullOrEmpty(otherValue))
            {
                return true;
            }
            return value == otherValue;
        }

        public static void AddIfNotExist<T>(this System.Collections.Generic.List<T> list, T value)
        {
            // Contains uses default equality and scans the whole list, so each call costs O(n).
            if (list.Contains(value))
            {
                return;
            }

            list.Add(value);
        }
    }
}
