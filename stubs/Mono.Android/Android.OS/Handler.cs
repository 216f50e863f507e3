// Stand-in for Android's android.os.Handler: posts actions to the main looper's UI thread.
using System;
using Android.Runtime;

namespace Android.OS
{
	[Register ("android/os/Handler", DoNotGenerateAcw = true)]
	public partial class Handler : Java.Lang.Object
	{
		public Handler () { }

		public Handler (Looper looper) { }

		public bool Post (Action action)
		{
			Looper.PostToMain (action);
			return true;
		}
	}
}
