using Android.App;
using Android.Content;
using Android.Gms.Gcm;
using Android.Gms.Gcm.Iid;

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
    /// Registers the app with the push service (GCM) and sends its token to the server through
    /// ConfClass.SendTileUri; an emulator sends the emulator channel. A refused registration or
    /// channel is reported through pushregerror.
    /// </summary>
    [Service]
    public class MyIntentService : IntentService
    {
        public delegate void PushRegError(string message);
        public static event PushRegError pushregerror;

        /// <summary>The push project's sender id, left out as the Insights key is.</summary>
        const string SenderId = "YOUR_SENDER_ID";

        protected override void OnHandleIntent(Intent intent)
        {
            string errmsg = "", token;
            try
            {
                token = InstanceID.GetInstance(this).GetToken(SenderId, GoogleCloudMessaging.InstanceIdScope);
            }
            catch (Java.IO.IOException e)
            {
                pushregerror?.Invoke(e.Message);
                return;
            }
            if (!ConfClass.SendTileUri(token, ref errmsg, DeviceData.OnSimulator, 0, "MyIntentService") && !string.IsNullOrWhiteSpace(errmsg))
            {
                pushregerror?.Invoke(errmsg);
            }
        }
    }
}
