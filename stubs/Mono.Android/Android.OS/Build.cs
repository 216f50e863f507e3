// Stand-in for Android's android.os.Build: the device's make, model and Android version (device settings).
using Android.Runtime;

namespace Android.OS
{
	[Register ("android/os/Build", DoNotGenerateAcw = true)]
	public partial class Build : Java.Lang.Object
	{
		public const string Unknown = "unknown";

		public static string Manufacturer { get; internal set; } = "Standin";

		public static string Model { get; internal set; } = "Device";

		public static string Serial { get; internal set; } = "0123456789ABCDEF";

		/// <summary>The device setting "build.fingerprint" (an emulator's has "generic" or "vbox" in it).</summary>
		public static string Fingerprint => Android.App.DeviceSettings.Get ("build.fingerprint");

		public partial class VERSION
		{
			public static BuildVersionCodes SdkInt { get; internal set; } = BuildVersionCodes.M;
		}
	}

	public enum BuildVersionCodes
	{
		Kitkat = 19,
		M = 23,
	}
}
