// MINIMAL-DECL: owned by app
// Stand-in for Android's android.os.Looper and Handler (declarations needed by the device services until merge).
using System;

namespace Android.OS
{
	public partial class Looper : Java.Lang.Object
	{
		public static Looper MainLooper => null;
		internal static void PostToMain (Action action, long delayMillis = 0) => action ();
	}

	public partial class Handler : Java.Lang.Object
	{
		public Handler (Looper looper) { }
		public bool Post (Action action) { Looper.PostToMain (action); return true; }
	}
}
