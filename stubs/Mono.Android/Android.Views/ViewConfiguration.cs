// Stand-in for Android's android.view.ViewConfiguration: an object to ask for; its values are not used.
using Android.Content;
using Android.Runtime;

namespace Android.Views
{
	[Register ("android/view/ViewConfiguration", DoNotGenerateAcw = true)]
	public partial class ViewConfiguration : Java.Lang.Object
	{
		static readonly ViewConfiguration instance = new ViewConfiguration ();

		public static ViewConfiguration Get (Context context) => instance;
	}
}
