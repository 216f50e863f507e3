// MINIMAL-DECL: owned by app (the whole file). Stand-in for Android's android.os.Looper UI loop, declared here only so the views area builds before the merge.
using System;
using System.Threading.Tasks;

namespace Android.OS
{
	// MINIMAL-DECL: owned by app
	public partial class Looper : Java.Lang.Object
	{
		internal static void PostToMain (Action action, long delayMillis = 0) => Task.Delay ((int) delayMillis).ContinueWith (_ => action ());
	}
}
