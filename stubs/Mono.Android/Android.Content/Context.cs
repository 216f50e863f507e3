// Stand-in for Android's android.content.Context (temporary minimal copy; the app stand-in replaces this file).
using Android.Runtime;

namespace Android.Content
{
	[Register ("android/content/Context", DoNotGenerateAcw=true)]
	public abstract partial class Context : Java.Lang.Object
	{
	}
}
