// Stand-in for Android's android.os.RemoteException (and its base android.util.AndroidException).
using Android.Runtime;

namespace Android.OS
{
	[Register ("android/os/RemoteException", DoNotGenerateAcw = true)]
	public partial class RemoteException : Android.Util.AndroidException
	{
		public RemoteException (string message) : base (message) { }
	}
}

namespace Android.Util
{
	[Register ("android/util/AndroidException", DoNotGenerateAcw = true)]
	public partial class AndroidException : Java.Lang.Exception
	{
		public AndroidException (string message) : base (message) { }
	}
}
