/*
 * Provides four shared DialingApplication instances with fixed names and ids 2 to 5, held in
 * static fields rather than constants.
 */
namespace TeltaLix
{
    public static class DialingApplications
    {
        public static DialingApplication PBX = new DialingApplication("PBX", 2);
        public static DialingApplication Skype = new DialingApplication("Skype", 3);
        public static DialingApplication Sip = new DialingApplication("Default Sip client", 4);
        public static DialingApplication Custom = new DialingApplication("Custom", 5);
    }
}
