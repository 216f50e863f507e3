// Stand-in for the phone's own state (SIM, network, battery, position, audio, accounts...): the values the device
// services report, read from <storage>/device.settings (key=value lines) and from the host's `--set key=value`.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Android.Content;

namespace Android.App
{
	internal static class DeviceSettings
	{
		// An ordinary phone on a Swedish network, on Wi-Fi, in Stockholm.
		static readonly Dictionary<string, string> defaults = new Dictionary<string, string> {
			["device.id"] = "358240051111110", ["android.id"] = "9774d56d682e549c", ["build.fingerprint"] = "standin/device/device:6.0/MRA58K/1:user/release-keys",
			["line.number"] = "+46701234567", ["voicemail.number"] = "+46701234500",
			["sim.state"] = "Ready", ["sim.operator"] = "24001", ["sim.operator.name"] = "Telia", ["sim.country"] = "se",
			["sim.serial"] = "8946010000000000001", ["subscriber.id"] = "240011234567890",
			["network.operator"] = "24001", ["network.operator.name"] = "Telia", ["network.country"] = "se",
			["network.type"] = "Lte", ["phone.type"] = "Gsm", ["roaming"] = "false", ["airplane"] = "0",
			["net.connected"] = "true", ["net.type"] = "Wifi", ["wifi.ssid"] = "\"Office\"", ["wifi.bssid"] = "00:11:22:33:44:55",
			["battery.level"] = "80", ["battery.scale"] = "100", ["battery.plugged"] = "0",
			["ringer.mode"] = "Normal", ["headset"] = "false", ["dtmf.tone"] = "1",
			["location.mode"] = "3", ["position"] = "59.3293,18.0686", ["position.accuracy"] = "10", ["position.altitude"] = "20",
			["places"] = "59.3293,18.0686 Drottninggatan 1, 111 51 Stockholm;59.8586,17.6389 Stora Torget 1, 753 20 Uppsala;57.7089,11.9746 Kungsportsavenyen 1, 411 36 Göteborg",
			["account"] = "user@example.com", ["account.type"] = "com.google",
			["bluetooth.device"] = "",
			["contacts"] = "", // seed of the phone book: "Name|number[|email];Name|number..."
		};

		static Dictionary<string, string> values;

		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					var v = new Dictionary<string, string> (defaults);
					var file = Application.StorageDir == null ? null : Path.Combine (Application.StorageDir, "device.settings");
					if (file != null && File.Exists (file))
						foreach (var line in File.ReadAllLines (file)) {
							int eq = line.IndexOf ('=');
							if (eq > 0 && !line.TrimStart ().StartsWith ("#"))
								v [line.Substring (0, eq).Trim ()] = line.Substring (eq + 1).Trim ();
						}
					values = v;
				}
				return values;
			}
		}

		internal static string Get (string key)
		{
			lock (defaults)
				return Values.TryGetValue (key, out var s) ? s : null;
		}

		internal static int GetInt (string key) => int.TryParse (Get (key), out var i) ? i : 0;

		internal static double GetDouble (string key) =>
			double.TryParse (Get (key), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0;

		internal static bool GetBool (string key) => Get (key) == "1" || string.Equals (Get (key), "true", StringComparison.OrdinalIgnoreCase);

		internal static T GetEnum<T> (string key) where T : struct => Enum.TryParse<T> (Get (key), true, out var e) ? e : default (T);

		/// <summary>Sets a value (from --set or a test) and tells the app what a phone would: a broadcast, a new position.</summary>
		internal static void Set (string key, string value)
		{
			string old = Get (key);
			lock (defaults)
				Values [key] = value;
			if (key.StartsWith ("battery."))
				Broadcast (StickyIntent (Intent.ActionBatteryChanged));
			else if (key == "net.connected" || key == "net.type" || key.StartsWith ("wifi.") || key == "roaming")
				Broadcast (new Intent ("android.net.conn.CONNECTIVITY_CHANGE").PutExtra ("networkInfo", new Android.Net.NetworkInfo ())
					.PutExtra ("noConnectivity", !GetBool ("net.connected")));
			else if (key == "airplane")
				Broadcast (new Intent (Intent.ActionAirplaneModeChanged).PutExtra ("state", value == "1"));
			else if (key == "ringer.mode")
				Broadcast (new Intent (Android.Media.AudioManager.RingerModeChangedAction)
					.PutExtra (Android.Media.AudioManager.ExtraRingerMode, (int) GetEnum<Android.Media.RingerMode> (key)));
			else if (key == "headset")
				Broadcast (new Intent (Android.Media.AudioManager.ActionHeadsetPlug).PutExtra ("state", GetBool (key) ? 1 : 0));
			else if (key == "bluetooth.device")
				Broadcast (new Intent (string.IsNullOrEmpty (value) ? Android.Bluetooth.BluetoothDevice.ActionAclDisconnected : Android.Bluetooth.BluetoothDevice.ActionAclConnected)
					.PutExtra (Android.Bluetooth.BluetoothDevice.ExtraDevice, new Android.Bluetooth.BluetoothDevice (string.IsNullOrEmpty (value) ? old : value)));
			else if (key.StartsWith ("position"))
				Android.Locations.LocationManager.ReportPosition ();
		}

		/// <summary>The sticky intent that RegisterReceiver (null, filter) returns, or null when the action has none.</summary>
		internal static Intent StickyIntent (string action)
		{
			if (action != Intent.ActionBatteryChanged)
				return null;
			return new Intent (action).PutExtra ("level", GetInt ("battery.level")).PutExtra ("scale", GetInt ("battery.scale"))
				.PutExtra ("plugged", GetInt ("battery.plugged")).PutExtra ("temperature", 250);
		}

		/// <summary>The device service for Context.GetSystemService, or null when the name is not a device service.</summary>
		internal static Java.Lang.Object SystemService (string name)
		{
			switch (name) {
			case "phone": return Android.Telephony.TelephonyManager.Instance;
			case "audio": return Android.Media.AudioManager.Instance;
			case "connectivity": return Android.Net.ConnectivityManager.Instance;
			case "wifi": return Android.Net.Wifi.WifiManager.Instance;
			case "location": return Android.Locations.LocationManager.Instance;
			default: return null;
			}
		}

		/// <summary>Sends a broadcast from the phone, later on the UI loop as a phone does.</summary>
		internal static void Broadcast (Intent intent)
		{
			Android.OS.Looper.PostToMain (() => Application.Context?.SendBroadcast (intent));
		}
	}
}
