// MINIMAL-DECL: owned by app. Stand-in for Android's android.os.IBinder, declared here only so the views area builds before the merge.
using Android.Runtime;

namespace Android.OS
{
	// MINIMAL-DECL: owned by app
	public partial interface IBinder : IJavaObject
	{
	}
}
