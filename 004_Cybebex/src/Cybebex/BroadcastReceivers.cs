using Android.App;
using Android.Content;

namespace Cybebex
{
    // The receivers are declared for their broadcasts as in the manifest; each hands the broadcast
    // to BackgroundServiceHelper, which checks the settings (SENDBATSTAT, SENDPROFSTAT, ...).
    // BackgroundServiceHelper.CheckServicesStartStop creates and disposes the instances.

    [BroadcastReceiver]
    [IntentFilter(new[] { "android.intent.action.NEW_OUTGOING_CALL", "android.intent.action.PHONE_STATE" })]
    public class CallReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            BackgroundServiceHelper.CallReceiverOnReceive(context, intent, this);
        }
    }

    [BroadcastReceiver]
    [IntentFilter(new[] { "android.net.conn.CONNECTIVITY_CHANGE", "android.intent.action.AIRPLANE_MODE" })]
    public class NetworkStatusBroadcastReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            BackgroundServiceHelper.NetworkStatusBroadcastReceiverOnReceive(context, intent);
        }
    }

    [BroadcastReceiver]
    [IntentFilter(new[] { "android.bluetooth.device.action.ACL_CONNECTED", "android.bluetooth.device.action.ACL_DISCONNECTED", "android.bluetooth.device.action.ACL_DISCONNECT_REQUESTED" })]
    public class BluetoothReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            BackgroundServiceHelper.BluetoothReceiverOnReceive(context, intent);
        }
    }

    [BroadcastReceiver]
    [IntentFilter(new[] { "android.intent.action.BATTERY_CHANGED" })]
    public class BatteryReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            BackgroundServiceHelper.BatteryReceiverOnReceive(context, intent);
        }
    }

    [BroadcastReceiver]
    [IntentFilter(new[] { "android.intent.action.HEADSET_PLUG" })]
    public class MusicIntentReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            BackgroundServiceHelper.MusicIntentOnReceive(context, intent);
        }
    }

    [BroadcastReceiver]
    [IntentFilter(new[] { "android.media.RINGER_MODE_CHANGED" })]
    public class MyRingerModeBroadcastReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            BackgroundServiceHelper.AudioManagerOnReceive(context, intent);
        }
    }
}
