/*
 * Helpers for turning fixed-format field text into dates, numbers and readable German labels, and
 * for preparing values for HTML output. The Check methods test a date string without throwing,
 * while the matching to methods parse it and throw on bad input, so callers check first. Number
 * conversions return 0 on any failure, and code mappings return unknown codes unchanged. Of these
 * helpers, only PurgeHtml is called in the code shown.
 */
using System;
using System.Globalization;


namespace VDA4905_2HTML
{
    class Tools
    {
        /// <summary>
        /// Example: "090315" parses to 15 March 2009, while "091332" fails and returns false. The
        /// invariant calendar's two-digit-year rule picks the century.
        /// </summary>
        public static bool CheckDateValid(String DateText)
        {
            try
            {
                DateTime.ParseExact(DateText, "yyMMdd", CultureInfo.InvariantCulture);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Throws FormatException on invalid text, so it should follow CheckDateValid.
        /// </summary>
        public static DateTime toDate(String DateText)
        {
            return DateTime.ParseExact(DateText, "yyMMdd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same check as CheckDateValid, but with a four-digit year, e.g. "20090315".
        /// </summary>
        public static bool CheckLongDateValid(String DateText)
        {
            try
            {
                DateTime.ParseExact(DateText, "yyyyMMdd", CultureInfo.InvariantCulture);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static DateTime toLongDate(String DateText)
        {
            return DateTime.ParseExact(DateText, "yyyyMMdd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Convert uses the current culture, so the decimal separator depends on the machine. A
        /// value of 0 cannot be told apart from unparsable text.
        /// </summary>
        public static decimal toDecimal(String DecimalText)
        {
            try
            {
                return Convert.ToDecimal(DecimalText);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Overflow, such as "3000000000", also yields 0.
        /// </summary>
        public static int toInt(String IntText)
        {
            try
            {
                return Convert.ToInt32(IntText);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Both that literal and empty text become a non-breaking space, so the table cell still
        /// renders.
        /// </summary>
        public static String getHtml(string s)
        {
            if (s == "01.01.0001")
                return "&nbsp;";

            if (s == "")
                return "&nbsp;";
            else
                return s;
        }

        public static String interval2Text(string s)
        {
            // Codes are compared case-insensitively; an unknown code is returned in its original
            // case. A null argument throws.
            switch (s.ToUpper())
            {
                case "L":
                    return "Laut Abruf";
                case "T":
                    return "Täglich";
                case "W":
                    return "Wöchentlich";
                case "M":
                    return "Monatlich";
                default:
                    return s;
            }
        }

        /// <summary>
        /// Same scheme as interval2Text, mapping requirement codes to German labels.
        /// </summary>
        public static String requirementKey2Text(string s)
        {
            switch (s.ToUpper())
            {
                case "S":
                    return "Serie";
                case "E":
                    return "Ersatz allgemein";
                case "U":
                    return "Serie und Ersatz";
                case "V":
                    return "Versuch";
                case "P":
                    return "Pilot";
                case "Z":
                    return "Zusatzbedarf";
                case "M":
                    return "Erstmuster";
                case "Y":
                    return "Muster";
                case "X":
                    return "Sonstige";
                default:
                    return s;
            }
        }

        public static String PurgeHtml(String text)
        {
            // Only these six umlauts are replaced. The replacements cannot interact, so their
            // order does not matter.
            return text.Replace("ä", "&auml;").Replace("Ä", "&Auml;").Replace("ö", "&ouml;").Replace("Ö", "&Ouml;").Replace("ü", "&uuml;").Replace("Ü", "&Uuml;");
        }
    }
}
