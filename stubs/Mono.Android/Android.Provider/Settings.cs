// Stand-in for Android's android.provider.Settings: system, secure and global settings read from and written to
// the device settings (dtmf.tone, airplane, location.mode, android.id).
using Android.App;
using Android.Content;
using Android.Runtime;

namespace Android.Provider
{
	[Register ("android/provider/Settings", DoNotGenerateAcw = true)]
	public partial class Settings : Java.Lang.Object
	{
		static int Read (string key, int def) => DeviceSettings.Get (key) == null ? def : DeviceSettings.GetInt (key);

		public partial class Global
		{
			public const string AirplaneModeOn = "airplane_mode_on";
			public static int GetInt (ContentResolver cr, string name, int def) => name == AirplaneModeOn ? Read ("airplane", def) : def;
		}

		public partial class Secure
		{
			public const string AndroidId = "android_id";
			public const string LocationMode = "location_mode";

			public static int GetInt (ContentResolver cr, string name) =>
				name == LocationMode ? Read ("location.mode", 0) : throw new SettingNotFoundException (name);

			public static string GetString (ContentResolver cr, string name) => name == AndroidId ? DeviceSettings.Get ("android.id") : null;
		}

		public partial class System
		{
			public const string AirplaneModeOn = "airplane_mode_on";
			public const string DtmfToneWhenDialing = "dtmf_tone";

			public static int GetInt (ContentResolver cr, string name, int def) => name switch {
				AirplaneModeOn => Read ("airplane", def),
				DtmfToneWhenDialing => Read ("dtmf.tone", def),
				_ => def,
			};

			public static bool PutInt (ContentResolver cr, string name, int value)
			{
				if (name == DtmfToneWhenDialing)
					DeviceSettings.Set ("dtmf.tone", value.ToString ());
				return name == DtmfToneWhenDialing;
			}
		}

		public partial class SettingNotFoundException : Java.Lang.Exception
		{
			public SettingNotFoundException (string msg) : base (msg) { }
		}
	}
}
