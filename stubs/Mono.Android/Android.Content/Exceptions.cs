// Stand-in for Android's android.content exceptions: ActivityNotFoundException, OperationApplicationException.
using Android.Runtime;

namespace Android.Content
{
	[Register ("android/content/ActivityNotFoundException", DoNotGenerateAcw = true)]
	public partial class ActivityNotFoundException : Java.Lang.RuntimeException
	{
		public ActivityNotFoundException (string message) : base (message) { }
	}

	[Register ("android/content/OperationApplicationException", DoNotGenerateAcw = true)]
	public partial class OperationApplicationException : Java.Lang.Exception
	{
		public OperationApplicationException (string message) : base (message) { }
	}
}
