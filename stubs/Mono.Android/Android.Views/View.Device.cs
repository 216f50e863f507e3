// MINIMAL-DECL: owned by views
// Stand-in for Android's android.view.View, ViewGroup and LayoutInflater (declarations needed by the library
// stand-ins until merge).
namespace Android.Views
{
	public partial class View : Java.Lang.Object
	{
		public View (Android.Content.Context context) { }
	}

	public partial class ViewGroup : View
	{
		public ViewGroup (Android.Content.Context context) : base (context) { }
	}

	public partial class LayoutInflater : Java.Lang.Object { }
}
