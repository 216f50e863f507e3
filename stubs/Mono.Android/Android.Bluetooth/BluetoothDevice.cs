// Stand-in for Android's android.bluetooth.BluetoothDevice: the device named by the setting bluetooth.device,
// sent with the ACL connect and disconnect broadcasts.
using Android.Runtime;

namespace Android.Bluetooth
{
	[Register ("android/bluetooth/BluetoothDevice", DoNotGenerateAcw = true)]
	public partial class BluetoothDevice : Java.Lang.Object, Android.OS.IParcelable
	{
		public const string ActionAclConnected = "android.bluetooth.device.action.ACL_CONNECTED";
		public const string ActionAclDisconnected = "android.bluetooth.device.action.ACL_DISCONNECTED";
		public const string ActionAclDisconnectRequested = "android.bluetooth.device.action.ACL_DISCONNECT_REQUESTED";
		public const string ExtraDevice = "android.bluetooth.device.extra.DEVICE";

		internal BluetoothDevice (string name) { Name = name; }

		public string Name { get; }
	}
}
