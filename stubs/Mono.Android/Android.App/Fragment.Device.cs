// MINIMAL-DECL: owned by app
// Stand-in for Android's android.app.Fragment and Activity (declarations needed by the library stand-ins until merge).
namespace Android.App
{
	public partial class Fragment : Java.Lang.Object
	{
		public virtual void OnCreate (Android.OS.Bundle savedInstanceState) { }
	}

	public partial class Activity : Android.Content.Context { }
}
