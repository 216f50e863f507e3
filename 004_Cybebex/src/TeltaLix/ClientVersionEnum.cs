/*
 * Gives release and function version numbers as static int fields, numbered upward from 0 in
 * declaration order.
 */
namespace TeltaLix
{
    public static class ClientVersions 
    {
        public static int REL_1_5 = 0;
        public static int REL_1_5x = 1;
        public static int REL_2_0 = 2;
    }

    public static class ClientFunctionVersions
    {
        public static int V0 = 0;
        public static int V1 = 1;
        public static int V2 = 2;
        public static int V3 = 3;
        public static int V4 = 4;
    }

}
