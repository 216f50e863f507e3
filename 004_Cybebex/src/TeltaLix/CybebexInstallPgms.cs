/*
 * Lists executable file names for install programs. Mondago takes
 * MondagoInstallParams.InstallExeFile when this class initializes, so a later reassignment there
 * doesn't reach it.
 */
namespace TeltaLix
{
    public static class CybebexInstallPgms
    {
        public static string Mondago = MondagoInstallParams.InstallExeFile;
        public static string CybebexService = "CybebexService.exe";
        public static string CybebexServerConfig = "CybebexServerConfig.exe";
        public static string CybebexUpdate = "CybebexUpdate.exe";
        public static string CybebexTrayIcon = "CybebexServiceTrayIcon.exe";
    }
}
