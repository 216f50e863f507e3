/*
 * Supplies the URL scheme prefix and the command words used to build client startup links.
 */
namespace TeltaLix
{
    public static class ClientStartupCommands
    {
        /// <summary>
        /// Only osversion 5 gets the longer prefix that carries a path; every other value,
        /// including 0 or negatives, gets the bare "cybebex:".
        /// </summary>
        public static string GetProtocol(int osversion)
        {
            if (osversion == 5)
            {
                return "cybebex://com.cybebex.nextg/";
            }
            else
                return "cybebex:";
        }

        public const string call = "call";
        public const string status = "status";
        public const string register = "register";
        public const string updateconfig = "updateconfig";
        public const string chat = "chat";
        public const string incomingcall = "incomingcall";
        public const string voicemail = "voicemail";
    }

}
