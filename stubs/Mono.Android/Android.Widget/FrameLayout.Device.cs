// MINIMAL-DECL: owned by views
// Stand-in for Android's android.widget.FrameLayout and ListView (declarations needed by the library stand-ins
// until merge).
namespace Android.Widget
{
	public partial class FrameLayout : Android.Views.ViewGroup
	{
		public FrameLayout (Android.Content.Context context) : base (context) { }
	}

	public partial class ListView : Android.Views.ViewGroup
	{
		public ListView (Android.Content.Context context) : base (context) { }
		public virtual bool PerformItemClick (Android.Views.View view, int position, long id) => false;
	}
}
