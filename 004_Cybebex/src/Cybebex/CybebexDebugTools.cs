/*
 * Holds host and port strings for local connections as static fields that can be reassigned at run
 * time.
 */
namespace Cybebex
{
    public static class CybebexDebugTools
    {
        // local
        public static string LocalMcbIp = "10.211.55.3";
        // local
        public static string LocalMcbPort = "8888";

        public static string LocalExternMcbIp = "192.168.1.64";
    }
}
