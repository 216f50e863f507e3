// MINIMAL-DECL: owned by app. Stand-in for Android's android.util.DisplayMetrics, declared here only so the views area builds before the merge.
namespace Android.Util
{
	// MINIMAL-DECL: owned by app
	public partial class DisplayMetrics : Java.Lang.Object
	{
	}
}
