// Stand-in for Android's android.net.wifi.WifiManager and WifiInfo: the Wi-Fi network of the device settings
// (wifi.ssid, wifi.bssid).
using Android.App;
using Android.Runtime;

namespace Android.Net.Wifi
{
	[Register ("android/net/wifi/WifiManager", DoNotGenerateAcw = true)]
	public partial class WifiManager : Java.Lang.Object
	{
		internal static readonly WifiManager Instance = new WifiManager ();

		public WifiInfo ConnectionInfo => new WifiInfo ();
	}

	[Register ("android/net/wifi/WifiInfo", DoNotGenerateAcw = true)]
	public partial class WifiInfo : Java.Lang.Object, Android.OS.IParcelable
	{
		public string SSID => DeviceSettings.Get ("wifi.ssid");

		public string BSSID => DeviceSettings.Get ("wifi.bssid");
	}
}
