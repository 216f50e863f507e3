// Stand-in for Android's android.os.BatteryManager: the extras of the battery broadcast.
using Android.Runtime;

namespace Android.OS
{
	[Register ("android/os/BatteryManager", DoNotGenerateAcw = true)]
	public partial class BatteryManager : Java.Lang.Object
	{
		public const string ExtraLevel = "level";
		public const string ExtraPlugged = "plugged";
		public const string ExtraScale = "scale";
	}
}
