// Stand-in for Android's android.os.Process: the app's process; killing it ends the app on the device.
using Android.Runtime;

namespace Android.OS
{
	[Register ("android/os/Process", DoNotGenerateAcw = true)]
	public partial class Process : Java.Lang.Object
	{
		public static int MyPid () => System.Environment.ProcessId;

		public static void KillProcess (int pid)
		{
			if (pid == MyPid ())
				Android.App.DeviceHost.Kill ();
		}
	}
}
