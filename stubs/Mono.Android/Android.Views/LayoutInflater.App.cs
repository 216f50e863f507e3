// Stand-in for Android's android.view.LayoutInflater as the app area uses it.
// MINIMAL-DECL: owned by views (this whole file)
using Android.Content;
using Android.Runtime;

namespace Android.Views
{
	[Register ("android/view/LayoutInflater", DoNotGenerateAcw = true)]
	public abstract partial class LayoutInflater : Java.Lang.Object
	{
		public static LayoutInflater From (Context context) => null;

		public View Inflate (int resource, ViewGroup root) => null;
	}
}
