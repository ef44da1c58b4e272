using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using StringComparison = System.StringComparison;

namespace Delta.Utilities.Helpers
{
    /// <summary>Helper functions for the string type.</summary>
    public static class StringHelper
    {
        /// <summary>Compares the two strings with case-insensitive search. Returns true if both are equal, false otherwise.</summary>
        public static bool Compare(this string s1, string s2)
        {
            return String.Compare(s1, s2, StringComparison.InvariantCultureIgnoreCase) == 0;
        }

        /// <summary>Splits the text separator char in the given string, trims spaces at start and end. Does not return empty string entries.</summary>
        public static string[] Split(this string text, string separator)
        {
            return Split(text, separator, true);
        }

        /// <summary>Splits the text separator char in the given string. Does not return empty string entries. Optionally you may disable trimming spaces of each splitted word.</summary>
        public static string[] Split(this string text, string separator, bool trimSplittedParts)
        {
            // Check text is not empty.
            if (string.IsNullOrEmpty(text))
            {
                return new string[0];
            }

            // Split along separator entries, ignoring empty slots.
            List<string> splittedParts = new List<string>();
            foreach (string splittedPart in text.Split(new string[] { separator }, StringSplitOptions.None))
            {
                // Ignore empty strings, as they can happen for e.g. "19,,21".
                if (splittedPart.Length > 0)
                {
                    splittedParts.Add(trimSplittedParts ? splittedPart.Trim() : splittedPart);
                }
            }

            // Return splitted array of entries.
            return splittedParts.ToArray();
        }

        /// <summary>Splits the text at lines of line seperators (\r\n's) and returns the splitted text lines.</summary>
        public static string[] SplitMultiLineText(this string text)
        {
            // Split at new lines.
            bool isRByte = false;
            bool isNByte = false;
            foreach (char splitChar in text)
            {
                // It is a \n.
                if (splitChar == '\n')
                {
                    isNByte = true;
                    if (isRByte && isNByte)
                    {
                        break;
                    }
                }

                // It is a \r.
                if (splitChar == '\r')
                {
                    isRByte = true;
                    if (isRByte && isNByte)
                    {
                        break;
                    }
                }
            }

            // Return original text if there is nothing to split:
            if ((!isNByte) && (!isRByte))
            {
                return new string[1] { text };
            }

            // Either \n or both are in the text which needs to be split up
            if (!isRByte)
            {
                // Only \n was used for splitting.
                return text.Split(new char[] { '\n' });
            }

            // Split up text lines manually
            List<string> splittedText = new List<string>();
            string[] splittedTextN = text.Split(new char[] { '\n' });
            string[] splittedTextR = text.Split(new char[] { '\r' });
            foreach (string line in ((splittedTextN.Length >= splittedTextR.Length) ? splittedTextN : splittedTextR))
            {
                // Could have \n at the end?
                if (line.EndsWith("\r") || line.EndsWith("\n"))
                {
                    splittedText.Add(line.Substring(0, line.Length - 1));
                }
                else if (line.StartsWith("\n") || line.StartsWith("\r"))
                {
                    splittedText.Add(line.Substring(1));
                }
                else
                {
                    splittedText.Add(line);
                }
            }
            return splittedText.ToArray();
        }

        /// <summary>Extension function to return class type name.</summary>
        public static string GetClassName(this Type classType)
        {
            return classType.UnderlyingSystemType.Name;
        }

        /// <summary>Extension function to check if a string starts with another string.</summary>
        public static bool StartsWith(this string stringToCheck, string expression)
        {
            // Check if string is actually valid.
            if (string.IsNullOrEmpty(stringToCheck))
            {
                return false;
            }

            // Uses lower check to make sure it is not case sensitive!
            return (stringToCheck.ToLower().StartsWith(expression.ToLower()));
        }

        /// <summary>Checks if the given search name is contained in the string, case insensitive.</summary>
        public static bool Contains(this string stringToCheck, string[] searchNames)
        {
            // Check if string is actually valid.
            if (string.IsNullOrEmpty(stringToCheck))
            {
                return false;
            }

            // Uses lower check to make sure it is not case sensitive!
            string lowerStringToCheck = stringToCheck.ToLower();
            foreach (string searchName in searchNames)
            {
                // Case-insensitive check.
                if (lowerStringToCheck.Contains(searchName.ToLower()))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Allows to generate arrays from all values inside a multi-dimensional array. Uses: Unity+Statistics. this extension method allows all multi-dimensional Arrays (int[], int[,], int[,,], ...) to be converted to a string(Delta_Utilities) in the form - "1,2,3,4,5", where each value is containing any number from 0 to infinity. Just the way a string from a one dimensional array would look like. ONLY use with Arrays.</summary>
        public static string WriteArrayData(this Array a)
        {
            // Build string.
            string arrayData = "";

            // Write all values into a string.
            if (a != null)
            {
                foreach (object value in a)
                {
                    arrayData += (arrayData.Length == 0 ? "" : ", ") + (value == null ? "null" : value.WriteInvariantString());
                }
            }

            // Finished compiling string.
            return arrayData;
        }

        /// <summary>Allows to easily convert an object list into a string. Returns an empty string if the list is null.</summary>
        public static string WriteArrayData(this ICollection list)
        {
            return list.WriteArrayData(", ");
        }

        /// <summary>Allows to easily convert an object list into a string. Returns an empty string if the list is null, allows to use a string instead of the default ", " string separator.</summary>
        public static string WriteArrayData(this ICollection list, string separator)
        {
            string arrayData = "";
            if (list != null)
            {
                foreach (var element in list)
                {
                    arrayData += (arrayData.Length == 0 ? "" : separator) + element.WriteInvariantString();
                }
            }
            return arrayData;
        }

        /// <summary>Allows to easily convert an object list into a string. Returns an empty string if the list is null.</summary>
        public static string WriteArrayData<T>(this List<T> list)
        {
            string arrayData = "";
            if (list != null)
            {
                foreach (T element in list)
                {
                    arrayData += (arrayData.Length == 0 ? "" : ", ") + element.WriteInvariantString();
                }
            }
            return arrayData;
        }

        /// <summary>Generates an invariant string from the input, with special rules for each different type, e.g. float would contain a dot (.), while double contains a minus (-), independent of system language setup.</summary>
        public static string WriteInvariantString(this object someObj)
        {
            // Empty string if null.
            if (someObj == null)
            {
                return "";
            }

            // Return result with invariant (language independent) culture, e.g. for float the "." is inserted independent of selected culture.
            if (someObj.GetType() == typeof(float))
            {
                return ((float)someObj).ToString(NumberFormatInfo.InvariantInfo);
            }
            if (someObj.GetType() == typeof(double))
            {
                return ((double)someObj).ToString(NumberFormatInfo.InvariantInfo);
            }
            else if (someObj.GetType() == typeof(decimal))
            {
                return ((decimal)someObj).ToString(NumberFormatInfo.InvariantInfo);
            }

            // Uses classic ToString() operator otherwise.
            return someObj.ToString();
        }

        /// <summary>Writes the given data into string format, will return a string representing 40 MB or 32 KB, or 1,5 GB depending on the input. Maximum unit is Tera-Bytes, so values above Tera-Bytes will always end in the Tera-Byte format.</summary>
        public static string WriteKbMbGbNumber(long num, string decimalSeperator)
        {
            // Easy return.
            if (num < 0)
            {
                return "-" + WriteKbMbGbNumber(-num);
            }
            // Return bytes number.
            if (num <= 999)
            {
                return num + " Bytes";
            }

            // KBs
            if (num <= 1024 * 999)
            {
                double kb = (num / ((double)1024));
                return ((int)kb) + decimalSeperator + ((int)(kb * 100) % 100).ToString("00") + " KB";
            }

            // MBs
            if (num <= 1024 * 1024 * 999)
            {
                double mb = (num / ((double)1024 * 1024));
                return ((int)mb) + decimalSeperator + ((int)(mb * 100) % 100).ToString("00") + " MB";
            }

            // GBs
            if (num <= 1024 * 1024 * 1024 * (long)999)
            {
                double gb = (num / ((double)1024 * 1024 * 1024));
                return ((int)gb) + decimalSeperator + ((int)(gb * 100) % 100).ToString("00") + " GB";
            }

            // TBs
            double tb = (num / ((double)1024 * 1024 * 1024 * 1024));
            return ((int)tb) + decimalSeperator + ((int)(tb * 100) % 100).ToString("00") + " TB";
        }

        /// <summary>Writes the given data into string format, will return a string representing 40 MB or 32 KB, or 1,5 GB depending on the input. Maximum unit is Tera-Bytes, so values above Tera-Bytes will always end in the Tera-Byte format. Uses the current decimal seperator, e.g. a comma (,) in Germany.</summary>
        public static string WriteKbMbGbNumber(long num)
        {
            return WriteKbMbGbNumber(num, System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);
        }
        
        /// <summary>Combines an array of strings to one string with the default separator.</summary>
        public static string CombineStringListToString(string[] list)
        {
            return CombineStringListToString(list, "+");
        }

        /// <summary>Combines an array of strings to one string with the given separator.</summary>
        public static string CombineStringListToString(string[] list, string separator)
        {
            // Combine list to string.
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < list.Length; i++)
            {
                builder.Append(list[i] + ((i < list.Length - 1) ? separator : ""));
            }
            return builder.ToString();
        }

        /// <summary>Combines a list of strings to one string with the default separator.</summary>
        public static string CombineStringListToString(List<string> list)
        {
            return CombineStringListToString(list, "+");
        }

        /// <summary>Combines a list of strings to one string with the given separator.</summary>
        public static string CombineStringListToString(List<string> list, string separator)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < list.Count; i++)
            {
                builder.Append(list[i] + ((i < list.Count - 1) ? separator : ""));
            }
            return builder.ToString();
        }

        /// <summary>Splits a long string to an array of strings with the default separator.</summary>
        public static string[] SplitStringToStringList(string combinedString)
        {
            return SplitStringToStringList(combinedString, "+");
        }

        /// <summary>Splits a long string to an array of strings with the given separator.</summary>
        public static string[] SplitStringToStringList(string combinedString, string separator)
        {
            return Split(combinedString, separator);
        }
        /// <summary>Combines a list of strings to one combined string with the given separator.</summary>
        public static string BuildStringFromLines(this string[] lines, string separator)
        {
            // Build new file.
            StringBuilder builder = new StringBuilder(lines.Length * 80);
            for (int i = 0; i < lines.Length; i++)
            {
                builder.Append(lines[i]);
                if (i != lines.Length - 1)
                {
                    builder.Append(separator);
                }
            }
            return builder.ToString();
        }

        /// <summary>Allows to split a string and trim both ends of each string , e.g. "test , bla" should be splitted with "," to {"test","bla"}.</summary>
        public static string[] SplitAndTrim(this string text, char separator)
        {
            // Split along separator entries, ignoring empty slots.
            List<string> splittedParts = new List<string>();
            foreach (string splittedPart in text.Split(separator))
            {
                // Ignore empty strings, as they can happen for e.g. "19,,21".
                if (splittedPart.Length > 0)
                {
                    splittedParts.Add(splittedPart.Trim());
                }
            }

            // Return result.
            return splittedParts.ToArray();
        }

        /// <summary>Allows to split a string and trim both ends of each string , e.g. "test , bla" should be splitted with "," to {"test","bla"}.</summary>
        public static string[] SplitAndTrim(this string text, string separator)
        {
            // Split along separator entries, ignoring empty slots.
            List<string> splittedParts = new List<string>();
            foreach (string splittedPart in text.Split(new string[] { separator }, StringSplitOptions.None))
            {
                // Ignore empty strings, as they can happen for e.g. "19,,21".
                if (splittedPart.Length > 0)
                {
                    splittedParts.Add(splittedPart.Trim());
                }
            }

            // Return result.
            return splittedParts.ToArray();
        }

        /// <summary>Removes all numbers of a string from its end. For example: "Hello1" would return as "Hello" or "NotableNameXX9" would return as "NotableNameXX". It does not return "NotableName"!</summary>
        public static string RemoveNumbersAtEnd(string inputString)
        {
            for (int i = inputString.Length - 1; i >= 0; i--)
            {
                if ("0123456789".IndexOf(inputString[i]) < 0)
                {
                    break;
                }

                // Remove number from end of string
                inputString = inputString.Substring(0, i);
            }
            return inputString;
        }
    }
}
