// Stand-in for Android's android.net.ConnectivityManager and NetworkInfo: the one network of the device settings
// (net.connected, net.type).
using Android.App;
using Android.Runtime;

namespace Android.Net
{
	public enum ConnectivityType
	{
		Mobile = 0, Wifi = 1, MobileMms = 2, MobileSupl = 3, MobileDun = 4, MobileHipri = 5, Wimax = 6, Bluetooth = 7, Dummy = 8, Ethernet = 9,
	}

	[Register ("android/net/ConnectivityManager", DoNotGenerateAcw = true)]
	public partial class ConnectivityManager : Java.Lang.Object
	{
		internal static readonly ConnectivityManager Instance = new ConnectivityManager ();

		public NetworkInfo ActiveNetworkInfo => DeviceSettings.GetBool ("net.connected") ? new NetworkInfo () : null;

		public NetworkInfo[] GetAllNetworkInfo () => DeviceSettings.GetBool ("net.connected") ? new[] { new NetworkInfo () } : new NetworkInfo [0];
	}

	[Register ("android/net/NetworkInfo", DoNotGenerateAcw = true)]
	public partial class NetworkInfo : Java.Lang.Object, Android.OS.IParcelable
	{
		readonly ConnectivityType type = DeviceSettings.GetEnum<ConnectivityType> ("net.type");
		readonly bool connected = DeviceSettings.GetBool ("net.connected");

		public ConnectivityType Type => type;

		public bool IsConnected => connected;
	}
}
