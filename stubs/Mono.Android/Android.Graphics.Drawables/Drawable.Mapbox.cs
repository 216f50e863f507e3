// Stand-in for Android's android.graphics.drawable.Drawable: declared here only for the Mapbox binding's signatures.
// MINIMAL-DECL: owned by views
namespace Android.Graphics.Drawables
{
	public partial class Drawable : Java.Lang.Object
	{
	}
}
