namespace Cybebex
{
    /// <summary>
    /// Registration for push messages. The client has no push service: the server reaches it
    /// through the status connection, so registering only records that it was asked for.
    /// </summary>
    public static class PushNotifications
    {
        public static bool registered;

        public static void register(AlleDor.MainActivity activity, bool blackberry)
        {
            registered = true;
            Logging.WriteLogEntry("PushNotifications register (no push service, status connection used)");
        }
    }
}
