/*
 * Declares a configuration record, socket status codes with shared per-slot arrays, adapter type
 * constants and a static holder for the configuration collection.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Cybebex
{
    public class ProgConfiguration
    {
        public string Desc;
        public string pbxid;
        public string prgtyp;
        public string ctid;
        public string _InfoText;
        /// <summary>
        /// Reads and writes the public _InfoText field, so both names reach the same value.
        /// </summary>
        public string InfoText
        {
            get
            {
                return _InfoText;
            }
            set
            {
                _InfoText = value;
            }
        }
    }


    public class SocketConnectionStatus
    {
        public const int OFFLINE = 0;
        public const int CONNECTING = 1;
        public const int RECEIVINGDATA = 2;
        public const int CONNECTED = 3;
        public const int COMMAND = 4;
        public const int NOTAVAILABLE = 5;

        /// <summary>
        /// 99 lies outside the 0 to 5 range of the other codes.
        /// </summary>
        public const int RESUME = 99;

        /// <summary>
        /// Each array has six slots, indexes 0 to 5; indexing with 6 or more, such as RESUME,
        /// throws IndexOutOfRangeException.
        /// </summary>
        public static int[] online = new int[6];
        public static string[] infotext = new string[6];
        public static bool[] animation = new bool[6];
        public static string[] datacontext = new string[6];
    }

    public class CollegueAdapterType
    {
        public const int collegue = 0;
        public const int dialpad = 1;
        public const int contactpicker = 2;
    }
    public class ColleguePickerAdapters
    {
        public const int main = 0;
        public const int dialpad = 1;
    }
    public class ProgConfigurations
    {
        /// <summary>
        /// Null until some caller assigns it.
        /// </summary>
        public static ICollection<ProgConfiguration> progconfs;
    }
}
