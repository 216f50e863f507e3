// Stand-in for Android's android.util.Log: log lines go to the trace output (logcat).
using System.Diagnostics;
using Android.Runtime;

namespace Android.Util
{
	[Register ("android/util/Log", DoNotGenerateAcw = true)]
	public sealed partial class Log : Java.Lang.Object
	{
		public static int Error (string tag, string msg) => Write ("E", tag, msg);

		public static int Warn (string tag, string msg) => Write ("W", tag, msg);

		public static int Info (string tag, string msg) => Write ("I", tag, msg);

		static int Write (string level, string tag, string msg)
		{
			Trace.WriteLine (level + "/" + tag + ": " + msg);
			return msg?.Length ?? 0;
		}
	}
}
