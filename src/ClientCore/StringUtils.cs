/*
 * String helpers used by ToolsFunctions.
 */
using System.Globalization;

namespace ClientCore
{
    public static class StringUtils
    {
        /// <summary>
        /// Joins the text of the parts in order; a null part adds nothing.
        /// </summary>
        public static string LinkText(params object[] parts)
        {
            return string.Concat(parts);
        }

        /// <summary>
        /// Parses a whole number; text that is not one gives 0.
        /// </summary>
        public static int StringToInt(string text)
        {
            int value;
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return 0;
        }
    }
}
