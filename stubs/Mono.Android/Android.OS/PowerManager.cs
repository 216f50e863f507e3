// Stand-in for Android's android.os.PowerManager and its WakeLock: the device does not sleep.
using System;
using Android.Runtime;

namespace Android.OS
{
	[Register ("android/os/PowerManager", DoNotGenerateAcw = true)]
	public sealed partial class PowerManager : Java.Lang.Object
	{
		PowerManager () { }

		public WakeLock NewWakeLock (WakeLockFlags levelAndFlags, string tag) => new WakeLock ();

		[Register ("android/os/PowerManager$WakeLock", DoNotGenerateAcw = true)]
		public sealed partial class WakeLock : Java.Lang.Object
		{
			internal WakeLock () { }

			public void Acquire (long timeout) { }
		}
	}

	[Flags]
	public enum WakeLockFlags
	{
		Full = 26,
		AcquireCausesWakeup = 0x10000000,
	}
}
