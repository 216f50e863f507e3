// Stand-in for Android's android.app.ActivityManager: lists the app's running services.
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;

namespace Android.App
{
	[Register ("android/app/ActivityManager", DoNotGenerateAcw = true)]
	public partial class ActivityManager : Java.Lang.Object
	{
		ActivityManager () { }

		public IList<RunningServiceInfo> GetRunningServices (int maxNum) =>
			ActivityThread.RunningServices ().Take (maxNum).Select (n => new RunningServiceInfo { Service = n, Pid = Android.OS.Process.MyPid () }).ToList ();

		[Register ("android/app/ActivityManager$RunningServiceInfo", DoNotGenerateAcw = true)]
		public partial class RunningServiceInfo : Java.Lang.Object
		{
			public ComponentName Service { get; set; }

			public int Pid { get; set; }
		}
	}
}
