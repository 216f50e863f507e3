// MINIMAL-DECL: owned by device. Stand-in for Android's android.net.Uri, declared here only so the views area builds before the merge.
namespace Android.Net
{
	// MINIMAL-DECL: owned by device
	public abstract partial class Uri : Java.Lang.Object
	{
	}
}
