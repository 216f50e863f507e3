/*
 * Maps the integer connection states in two static classes to display text: ConnectionState to
 * fixed English phrases and ConnectionUserState to strings looked up through translate keys.
 */
using Cybebex;
namespace GartaTec
{
    public static class ConnectionState
    {
        public const int SHOULDBESTOPPED = 0;
        public const int SHOULDRUN = 1;
        public static string StateToText(int state)
        {
            switch (state)
            {
                case SHOULDBESTOPPED:
                    return "Should be stopped";
                case SHOULDRUN:
                    return "Should be running";
                default:
                    return "Unknown state: " + state;
            }

        }

       
    }
    public static partial class ConnectionUserState
    {
        public const int LOGGEDOUT = 0;
        public const int LOGGINGIN = 1;
        public const int LOGGINGOUT = 2;
        public const int LOGGEDIN = 3;
        public const int RECONNECTING = 4;
        /// <summary>
        /// RECONNECTING has no case of its own, so 4 falls to default and yields the offline text,
        /// a space and 4. Any other unlisted value is shown the same way.
        /// </summary>
        public static string StateToText(int state)
        {
            switch (state)
            {
                case LOGGEDOUT:
                    return Cybebex.StringExtensions.translate("genoffline");
                case LOGGINGIN:
                    return Cybebex.StringExtensions.translate("genconnecting");

                case LOGGINGOUT:
                    return Cybebex.StringExtensions.translate("gendisconneting");
                case LOGGEDIN:
                    return Cybebex.StringExtensions.translate("genonline");
                default:
                    return Cybebex.StringExtensions.translate("genoffline") + " " + state;
            }
        }

    }
}
