using System;
using System.Globalization;
using System.Linq;
using Cybebex;

namespace GartaTec
{
    /// <summary>
    /// Conversions between the strings, numbers and times of the configuration and the server.
    /// Epoch times are milliseconds since 1970 (UTC), shown in local time.
    /// </summary>
    public static class MConvert
    {
        /// <summary>Ints stay, doubles are truncated, text is parsed; anything else gives 0.</summary>
        public static int ConvToInt(object value)
        {
            if (value is int)
                return (int)value;
            if (value is double)
                return (int)(double)value;
            return value == null ? 0 : value.ToString().Trim().ToInt();
        }

        public static int ConvToInt(this string value)
        {
            return ConvToInt((object)value);
        }

        public static bool ConvToBool(string value)
        {
            return value.ToBool();
        }

        public static long CurrentEpochTime()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        public static DateTime FromEpoch(long msepoch)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(msepoch).LocalDateTime;
        }

        /// <summary>Android location and call times are milliseconds as well.</summary>
        public static DateTime FromUnixTime(long mstime)
        {
            return FromEpoch(mstime);
        }

        public static TimeSpan TimeSpanFromSeconds(long seconds)
        {
            return TimeSpan.FromSeconds(seconds);
        }

        public static string GetCurrentDate()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A time for a diversion: "HH:mm" in a server (ct) command, with the configured MCOLON (a form
        /// value goes into the command as it is), "HHmm" digits for a DTMF command and its backup.
        /// </summary>
        public static string GetTimeFormat(int hour, int minute, bool ct, bool backupcmd)
        {
            return hour.ToString("00") + (ct && !backupcmd ? Cybebex.ConfClass.GetConfString("MCOLON") : "") + minute.ToString("00");
        }

        public static string GetTimeFormat(DateTime time, bool ct, bool backupcmd)
        {
            return GetTimeFormat(time.Hour, time.Minute, ct, backupcmd);
        }

        /// <summary>A date for a diversion: "yyyy-MM-dd" in a server command, "MMdd" for DTMF.</summary>
        public static string GetDateFormat(DateTime date, bool ct, bool backupcmd)
        {
            return date.ToString(ct && !backupcmd ? "yyyy-MM-dd" : "MMdd", CultureInfo.InvariantCulture);
        }

        /// <summary>3 to 15 digits, an optional leading "+"; spaces and dashes are ignored.</summary>
        public static bool VerifyPhoneNumber(string number)
        {
            string nr = (number ?? "").Replace(" ", "").Replace("-", "");
            if (nr.StartsWith("+"))
                nr = nr.Substring(1);
            return nr.Length >= 3 && nr.Length <= 15 && nr.All(char.IsDigit);
        }
    }
}
