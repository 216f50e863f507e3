/*
 * Extension helpers for cleaning, converting and marking up strings. CybebexLinkify HTML-encodes
 * chat text and then rewrites URLs, phone numbers, email addresses and known user names as anchor
 * tags. It uses the Replace overload below to learn whether a case-insensitive replacement hit.
 * ToLong, ToInt and isNumber return 0 or false on failure, and ToBool builds on ToInt. The config
 * helpers treat the string as a setting key for ConfClass, and the search helpers read
 * SEARCHDELIMITER through GetConfString to split multi-term searches. StripPreXML runs
 * XmlCharacterWhitelist before trimming to the outer tags, and ToHex and FromHex share a
 * four-digit-per-character encoding.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;
using TeltaLix;
using System.Globalization;
using System.Net;
using Cybebex;

namespace Cybebex

{
    public static class StringExtensions
    {

        public static string ToAlphaNumericOnly(this string input)
        {
            // Only ASCII letters and digits survive, so accented letters are removed too: "Ab-1é"
            // becomes "Ab1".
            Regex rgx = new Regex("[^a-zA-Z0-9]");
            return rgx.Replace(input, "");
        }

        public static string ToAlphaOnly(this string input)
        {
            Regex rgx = new Regex("[^a-zA-Z]");
            return rgx.Replace(input, "");
        }

        public static string ToNumericOnly(this string input)
        {
            Regex rgx = new Regex("[^0-9]");
            return rgx.Replace(input, "");
        }

        public static string OnlyCharsAndNumbers(this string txt)
        {
            // The trailing hyphen in the class is literal, so spaces and hyphens are kept as well:
            // "a-b c!" becomes "a-b c".
            Regex rgx = new Regex("[^a-zA-Z0-9 -]");
            txt = rgx.Replace(txt, "");
            return txt;
        }

        /// <summary>
        /// The text is HTML-encoded first, so later passes match against encoded text and the
        /// anchor markup they insert is not itself encoded; null input is treated as empty.
        /// </summary>
        public static string CybebexLinkify(this string txt, int osversion, List<MobComm.UserStatus> users = null)
        {
            var _cacheList = new List<string>();
            var _cacheVal = new List<string>();
            txt = WebUtility.HtmlEncode(txt ?? string.Empty);
            // The negative lookahead stops a URL at an encoded quote or less-than sign, since
            // those arrive as &quot; and &lt; after encoding.
            foreach (Match possibleurl in new Regex(@"\b\({0,1}(?<url>(www\.|http://)(?:(?!&(?:quot|lt);)[^ ,""\s<)])*)\b", RegexOptions.IgnoreCase).Matches(txt))
            {
                String sCap = possibleurl.Value;
                if (sCap.StartsWith("www", true, System.Globalization.CultureInfo.CurrentCulture))
                { sCap = @"http://" + sCap; }
                String sBack = txt;
                bool bMatch = false;
                txt = txt.Replace(sCap, @"&nbsp;<a target='_blank' href=""" + sCap + "\"><img src=\"globe.png\">" + sCap + "</a>&nbsp;", StringComparison.OrdinalIgnoreCase, ref bMatch);
                if (txt.Equals(sBack) && !bMatch)
                {
                    txt = txt.Replace(possibleurl.Value, @"&nbsp;<a target='_blank' href=""" + sCap + "\"><img src=\"globe.png\">" + possibleurl.Value + "</a>&nbsp;");
                }
            }
            foreach (Match possiblephone in new Regex(@"^\+?(\d[\d-. ]+)?(\([\d-. ]+\))?[\d-. ]+\d$", RegexOptions.IgnoreCase).Matches(txt))
            {
                txt = txt.Replace(possiblephone.Value, "&nbsp;<a target=\"_blank\" href=\"" + ClientStartupCommands.GetProtocol(osversion) 
                    + "call:" + possiblephone.Value + "\"><img src=\"call.png\">" + possiblephone.Value + "</a>&nbsp;");
            }
            foreach (Match possiblemail in new Regex(@"\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*", RegexOptions.IgnoreCase).Matches(txt))
            {
                txt = txt.Replace(possiblemail.Value, "&nbsp;<a target=\"_blank\" href=\"mailto:" + possiblemail.Value + "\"><img src=\"email.png\">" + possiblemail.Value + "</a>&nbsp;");
            }
            if (users != null)
            {
                foreach (MobComm.UserStatus user in users)
                {
                    bool bval = false;
                    // The trimmed name is encoded before searching because txt is already encoded.
                    // The match ignores case, the link shows the encoded untrimmed name, and the
                    // href carries the user id after the prefix from
                    // ClientStartupCommands.GetProtocol.
                    txt = txt.Replace(WebUtility.HtmlEncode(user.Name.Trim()), "&nbsp;<a target=\"_blank\" href=\"" + ClientStartupCommands.GetProtocol(osversion) + "status:" + WebUtility.HtmlEncode(Convert.ToString(user.userid)) + "\"><img src=\"info.png\">" + WebUtility.HtmlEncode(user.Name) + "</a>&nbsp;", StringComparison.OrdinalIgnoreCase, ref bval);
                }
            }
            _cacheList.Clear();
            _cacheVal.Clear();
            _cacheList = null;
            _cacheVal = null;
            return txt;
        }



        /// <summary>
        /// Replaces every occurrence under the given comparison and reports through matched whether
        /// any occurred. An empty source or oldValue returns source unchanged with matched false,
        /// and a null source throws on Length.
        /// </summary>
        public static string Replace(this String source, String oldValue, String newValue, StringComparison comparisonType, ref bool matched)
        {
            matched = false;
            if (source.Length == 0 || oldValue.Length == 0)
                return source;

            StringBuilder result = new StringBuilder();
            int startingPos = 0;
            int nextMatch;
            // Scanning resumes after each match, so matches never overlap and inserted text is not
            // rescanned. For example, "aXa" with "x", "-" and OrdinalIgnoreCase gives "a-a" with
            // matched true.
            while ((nextMatch = source.IndexOf(oldValue, startingPos, comparisonType)) > -1)
            {
                result.Append(source, startingPos, nextMatch - startingPos);
                result.Append(newValue);
                startingPos = nextMatch + oldValue.Length;
                matched = true;
            }
            result.Append(source, startingPos, source.Length - startingPos);

            return result.ToString();
        }

        public static string CybebexPhoneNumberFix(this string s)
        {
            // Keeps only digits, '+' and '#': "+1 (555) 12#3" becomes "+155512#3".
            char[] acceptableChars = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '+', '#' };
            char[] newStr = s.ToCharArray();
            StringBuilder sb = new StringBuilder();
            foreach (Char c in newStr)
            {
                if (Array.IndexOf(acceptableChars, c) > -1) { sb.Append(c); }
            }
            s = sb.ToString();
            return s;
        }
        public static string RemoveAfterChar(this string s, string character)
        {
            string os = s;
            // Cuts at the last occurrence, and only when it is past index 0. So "a/b/c" with "/"
            // gives "a/b", while "/abc" or text without the separator comes back unchanged.
            int ip = os.LastIndexOf(character); // Prior
            if (ip > 0) { os = os.Substring(0, ip); }
            return os;
        }

        public static string RemoveAllBlanksAndTrim(this string s)
        {
            // Removes every whitespace character, inner ones included: " a b " becomes "ab".
            return new string(s.ToCharArray().Where(c => !Char.IsWhiteSpace(c)).ToArray());
        }
        /// <summary>
        /// Fix the file name extension by replacing them with png  
        /// </summary>
        /// <param name="imagepath">file path</param>
        /// <returns></returns>
        public static string FixImageEndingForms(this string imagepath)
        {
            if (string.IsNullOrWhiteSpace(imagepath))
            { return string.Empty; }
            // The directory is dropped as well as the extension: "img/cat.jpg" becomes "cat.png".
            return System.IO.Path.GetFileNameWithoutExtension(imagepath) + ".png";

        }

        public static string translate(this string translate)
        {
            if (string.IsNullOrWhiteSpace(translate))
            { return string.Empty; }
            // A leading slash marks literal text returned without lookup: "/Hello" gives "Hello".
            // Other text goes to StringResources.LocalizedString with itself passed as both
            // arguments.
            if (translate.Trim().Length > 1 && translate.Trim().Substring(0, 1).Equals("/"))
            { return translate.Substring(1).Trim(); }
            return StringResources.LocalizedString(translate, translate).Trim();
        }
        public static string removestar(this string s)
        {
            // A lone "*" is kept as is, while "*abc" becomes "abc".
            if (s.Trim().Length > 1 && s.Trim().Substring(0, 1).Equals("*"))
            {
                return s.Substring(1);
            }
            return s;
        }
        public static Stream ToStream(this string str)
        {
            MemoryStream stream = new MemoryStream();
            StreamWriter writer = new StreamWriter(stream);
            writer.Write(str);
            writer.Flush();
            writer.Close();
            writer.Dispose();
            // Closing the writer also closes the first MemoryStream, so its bytes are copied with
            // ToArray into a fresh stream rewound to 0. StreamWriter's default encoding makes
            // those bytes UTF-8 without a byte order mark.
            stream = new MemoryStream(stream.ToArray());
            stream.Position = 0;
            return stream;


        }
        public static String UppercaseFirst(this string s)
        {
            // Check for empty string.
            if (String.IsNullOrEmpty(s))
            {
                return string.Empty;
            }
            // Return char and concat substring.
            return Char.ToUpper(s[0]) + s.Substring(1);
        }
        /// <summary>
        /// Converts a non standard string into a double to the best ability
        /// </summary>
        /// <param name="instring"></param>
        /// <returns></returns>
        public static double ToDouble(this string instring)
        {
            // The literal zero spellings return at once. Any other null input throws here on
            // Equals.
            if (instring.Equals("0") || instring.Equals("0.0") || instring.Equals("0,0"))
            { return 0; }
            // we try this twice. One time once the . is changed for a , and once with the , is changed to a . the second time
            bool result = false;
            double dout = 0;
            try
            {
                // With InvariantCulture a comma is a group separator, so "1.5" turns into "1,5"
                // and parses as 15. Whole results like that are then retried below.
                instring = instring.Replace(".", ",");
                dout = Double.Parse(instring, CultureInfo.InvariantCulture);
                // Success means nonzero with a fractional part. "2,5" parses first as 25, fails
                // this test, and the second pass yields 2.5.
                result = Math.Abs(dout) > 2.220446049250313e-16 && Math.Abs(dout % 1) > 4.94e-322;
            }
            catch (FormatException)
            {
                result = false;
                Console.WriteLine("Unable to convert '{0}' to a Double.", instring);
            }
            catch (OverflowException)
            {
                result = false;
                Console.WriteLine("'{0}' is outside the range of a Double.", instring);

            }
            // if it failed we test the . ... This is not really optimised even if it is needed.
            if (!result)
            {
                try
                {
                    // The second pass turns commas into dots. If it also fails, dout keeps the
                    // first pass's value, or 0 when both failed, as with "abc".
                    instring = instring.Replace(",", ".");
                    dout = Double.Parse(instring, CultureInfo.InvariantCulture);
                    result = Math.Abs(dout) > 2.220446049250313e-16 && Math.Abs(dout % 1) > 4.94e-322;
                }
                catch (FormatException)
                {
                    result = false;
                    Console.WriteLine("Unable to convert '{0}' to a Double.", instring);
                }
                catch (OverflowException)
                {
                    result = false;
                    Console.WriteLine("'{0}' is outside the range of a Double.", instring);

                }

            }
            return dout;


        }
        #region config
        /// <summary>
        /// These config helpers use the string itself as the setting key. SaveConf passes false as
        /// the third argument to ConfClass.SetConfvarGen.
        /// </summary>
        public static void SaveConf(this string instring, string val)
        {
            ConfClass.SetConfvarGen(instring, val, false);
        }
        public static bool GetConfBool(this string instring)
        {
            return ConfClass.GetConfBool(instring);


        }
        public static string GetConfString(this string instring)
        {
            return ConfClass.GetConfString(instring);


        }
        public static int GetConfInt2(this string instring)
        {
            return ConfClass.GetConfInt2(instring);


        }

        public static double GetConfDouble(this string instring)
        {
            // Reads the setting as text, so any fractional part is kept.
            string val = ConfClass.GetConfString(instring);
            return string.IsNullOrWhiteSpace(val) ? 0 : val.ToDouble();


        }
        public static int GetConfInt(this string instring)
        {
            return ConfClass.GetConfInt(instring);


        }

        #endregion
        public static string FixPhoneNumber(this string instring)
        {
            if (string.IsNullOrWhiteSpace(instring))
            { return string.Empty; }
            // Blank or null input returns empty; any other input gets the same digit, '+' and '#'
            // filter.
            return CybebexPhoneNumberFix(instring);


        }
        public static string FixForCommand(this string instring)
        {
            if (string.IsNullOrWhiteSpace(instring))
            { return string.Empty; }
            // Same filter as ToAlphaNumericOnly, but null or blank input returns empty instead of
            // throwing.
            return Regex.Replace(instring, "[^a-zA-Z0-9]", "");


        }
        public static long ToLong(this string instring)
        {
            long ret = 0;
            try
            {
                // Commas become dots before the current-culture Int64 conversion, so "1,000"
                // becomes "1.000", fails, and returns 0 like any other failure, null included.
                ret = Convert.ToInt64(instring.Replace(',', '.'));
            }
            catch (Exception ) { }
            return ret;
        }
        public static bool isNumber(this string instring)
        {
            bool ret = false;
            try
            {
                int i;
                // Only Int32-range integers count, so "2147483648" and "1.5" both give false.
                ret = int.TryParse(instring, out i);
            }
            catch (Exception) { }
            return ret;
        }
        public static int ToInt(this string instring)
        {
            int ret = 0;
            try
            {
                // Null, non-integer and out-of-range input all fall into the catch and return 0.
                ret = Int32.Parse(instring);
            }
            catch (Exception ) { }
            return ret;
        }
        /// <summary>
        /// Converts a string to a bool. "true" = true "false" = false. 0 = false etc. if it fails to conver to a bool is returns true
        /// This is used by the cybebex conversion from xml to instructions
        /// </summary>
        /// <param name="instring"></param>
        /// <returns>bool</returns>
        public static bool ToBool(this string instring)
        {
            // Only these four exact spellings are matched. "TRUE" or "yes" fall through to ToInt,
            // fail to parse, and give false.
            if (instring != null)
            {
                if (instring.Equals("true") || instring.Equals("True"))
                { return true; }
                if (instring.Equals("false") || instring.Equals("False"))
                { return false; }
            }

            // Any nonzero integer gives true, so "2" is true. Zero, null and unparseable text give
            // false.
            if (ToInt(instring) == 0)
            { return false; }
            return true;
        }




        /// <summary>
        /// Removes all characters that are not allowed in XML
        /// </summary>
        /// <param name="in_string"></param>
        /// <returns></returns>
        public static string XmlCharacterWhitelist(string in_string)
        {
            if (in_string == null) return null;
            StringBuilder sb = new StringBuilder();
            foreach (char current in in_string)
            {
                // These are the XML 1.0 character ranges. The upper bound of D7FF drops surrogate
                // code units, so characters outside the Basic Multilingual Plane are removed, as
                // are U+FFFE and U+FFFF.
                if ((current >= '\u0020' && current <= '\ud7ff') ||
                    (current >= '\ue000' && current <= '\ufffd') ||
                    current == '\u0009' ||
                    current == '\n' ||
                    current == '\r')
                    sb.Append(current);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Trys to remove everything before the first <> pair. Required if using the wap gateway
        /// </summary>
        /// <param name="strIn"></param>
        /// <returns></returns>
        public static string StripPreXML(this string strIn)
        {
            try
            {
                // Invalid XML characters are stripped before the tag search. A null input makes
                // IndexOf throw, and the general catch logs this and returns null.
                strIn = Cybebex.StringExtensions.XmlCharacterWhitelist(strIn);
                int firstindex = strIn.IndexOf("<");
                int lastindex = strIn.LastIndexOf(">") + 1;
                if (firstindex > 0)
                {
                    Logging.WriteLogEntry("break");
                }
                // The result runs from the first "<" through the last ">": "HTTP
                // 200\r\n<a>x</a>tail" yields "<a>x</a>". Text without "<" is logged and returned
                // as is.
                if (firstindex > -1 && lastindex <= strIn.Length)
                    return strIn.Substring(firstindex, lastindex - firstindex);

                // if the < is missing it will assume that this is an error message from the WAP gateway.
                else
                { Logging.WriteLogEntry(strIn); return strIn; }
            }
            catch (System.Text.RegularExpressions.RegexMatchTimeoutException)
            {
                return strIn;
            }
            catch (Exception e)
            {
                Logging.WriteLogEntry(e, "StripPreXML");
                return strIn;
            }
        }
        public static string FixUtf8(string inputString)
        {
            // The UTF-8 bytes are re-encoded as ASCII with an empty replacement fallback, so every
            // non-ASCII character is dropped: "café" becomes "caf".
            string decoded = System.Text.Encoding.ASCII.GetString(System.Text.Encoding.Convert(
            System.Text.Encoding.UTF8, System.Text.Encoding.GetEncoding(System.Text.Encoding.ASCII.EncodingName,
            new System.Text.EncoderReplacementFallback(string.Empty), new System.Text.DecoderExceptionFallback()),
            System.Text.Encoding.UTF8.GetBytes(inputString)));
            return decoded;
        }
        public static string FromHex(this string hexValue)
        {
            var strValue = "";
            try
            {


                if (hexValue != null && hexValue.Length > 0)
                {
                    // Four hex digits are consumed per UTF-16 character, the reverse of ToHex:
                    // "00410042" gives "AB". Any failure, such as a length not divisible by four,
                    // returns the unconsumed remainder of the input instead.
                    while (hexValue.Length > 0)
                    {
                        strValue += System.Convert.ToChar(System.Convert.ToUInt64(hexValue.Substring(0, 4), 16)).ToString();
                        hexValue = hexValue.Substring(4, hexValue.Length - 4);

                    }
                }
            }
            catch (Exception )
            { strValue = hexValue; }
            return strValue;
        }
        public static int Words(this string text)
        {
            // Counts pieces split on single spaces, empty ones included, so "a  b" gives 3 and ""
            // gives 1.
            return text.Split(new char[] { ' ' }).Count();
        }
        public static string GetWord(this string text, int index)
        {
            string[] data = text.Split(new char[] { ' ' });
            // The index is 1-based and clamped. With "a b c", 2 gives "b", 0 or below gives "a",
            // and 9 gives "c".
            index -= 1;
            if (index < 0) { return data[0]; }
            if (data.Count() <= index) { return data[data.Count() - 1]; }
            return data[index];
        }
        /// <summary>
        /// This looks for the SEARCHDELIMITER (; by default) to see how many searches are to be run at once. A return of 0 means no characters between them
        /// a return of 1 == one search. etc
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static int sWords(this string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            { return 0; }
            // Blank text gives 0, and a missing delimiter setting gives 1.
            string searchDelimiter = GetConfString("SEARCHDELIMITER");
            if (string.IsNullOrWhiteSpace(searchDelimiter))
            { return 1; }
            // Only the first character of SEARCHDELIMITER is used: "a;b;" gives 3 when it is ";".
            return text.Split(new char[] { searchDelimiter[0] }).Count();
        }
        /// <summary>
        /// Gets the userindex term between search delimiters of text (;). Default is 0 for the first available, 2 is the second etc.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static string sGetWord(this string text, int index)
        {
            if (string.IsNullOrWhiteSpace(text))
            { return string.Empty; }
            string searchDelimiter = GetConfString("SEARCHDELIMITER");
            if (string.IsNullOrWhiteSpace(searchDelimiter))
            { return text; } // index 0 if there is no searchdelimiter
            // Same 1-based clamping as GetWord, so index 0 and index 1 both return the first term,
            // and 2 returns the second.
            string[] data = text.Split(new char[] { searchDelimiter[0]  });
            index -= 1;
            if (index < 0)
            { return data[0]; }
            if (data.Count() <= index)
            { return data[data.Count() - 1]; }
            return data[index];
        }
        public static bool SearchMatch(this string text, string filter)
        {
            string searchDelimiter = GetConfString("SEARCHDELIMITER");
            // Lowercased containment uses the current culture. With no delimiter configured, the
            // whole filter is one term.
            if (string.IsNullOrWhiteSpace(searchDelimiter))
            { if (text.ToLower().Contains(filter.ToLower())) { return true; } return false; }
            // The text matches if it contains any term. An empty term, as after a trailing
            // delimiter, matches any text.
            string[] data = filter.Split(new Char[] { searchDelimiter[0]  });
            foreach (string val in data)
            {
                if (text.ToLower().Contains(val.ToLower())) { return true; }
            }
            return false;
        }
        public static string ToHex(this string text)
        {
            //Initiate the carriage return string as "empty"
            var hexValue = "";

            //If the text to convert isn't empty...
            if (text != null && text.Length > 0)
            {
                //Cycle through each character in the text
                foreach (var character in text)
                {
                    //Convert the character to an "integer", then to its "hex" equivalent, and append it to the carriage return string.
                    int valInt = (int)character;
                    // Each UTF-16 code unit becomes four lowercase hex digits, so "AB" gives
                    // "00410042". Null or empty text gives "".
                    hexValue += string.Format("{0:x4}", System.Convert.ToUInt32(valInt.ToString()));
                }
            }

            //...done
            return hexValue;
        }

    }
}
