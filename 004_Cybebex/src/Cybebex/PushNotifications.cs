using Android.App;
using Android.Content;

namespace Cybebex
{
    /// <summary>
    /// Push registration, started by MainActivity when the client runs against a CT server
    /// (ctisip). The work runs in MyIntentService.
    /// </summary>
    public static class PushNotifications
    {
        public static void register(Context context, bool isblackberry)
        {
            context.StartService(new Intent(context, typeof(MyIntentService)));
        }
    }

    /// <summary>
    /// Sends the push channel to the server through ConfClass.SendTileUri. This device has no push
    /// service and so no token: the emulator channel is sent, as SendTileUri does for emulators.
    /// A refused channel is reported through pushregerror.
    /// </summary>
    [Service]
    public class MyIntentService : IntentService
    {
        public delegate void PushRegError(string message);
        public static event PushRegError pushregerror;

        protected override void OnHandleIntent(Intent intent)
        {
            string errmsg = "";
            if (!ConfClass.SendTileUri(null, ref errmsg, true, 0, "MyIntentService") && !string.IsNullOrWhiteSpace(errmsg))
            {
                pushregerror?.Invoke(errmsg);
            }
        }
    }
}
