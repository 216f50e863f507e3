// Stand-in for Android's android.os.PowerManager and its WakeLock: a lock that only records being held.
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

			public bool IsHeld { get; private set; }

			public void Acquire () => IsHeld = true;

			public void Acquire (long timeout) => IsHeld = true;

			public void Release () => IsHeld = false;
		}
	}

	[Flags]
	public enum WakeLockFlags
	{
		Full = 26,
		AcquireCausesWakeup = 0x10000000,
	}
}
