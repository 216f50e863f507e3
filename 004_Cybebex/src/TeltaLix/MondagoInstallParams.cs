/*
 * Holds an installer file name and two service names as static strings.
 */
namespace TeltaLix
{
    public static class MondagoInstallParams
    {
        public static string InstallExeFile = "GoConnectServer-Panasonic-2-3-10.exe";

        public static string ServiceName1 = "UCServer";
        public static string ServiceName2 = "UCTelephony1";
    }
}
