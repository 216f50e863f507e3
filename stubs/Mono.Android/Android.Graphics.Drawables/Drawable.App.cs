// Stand-in for Android's android.graphics.drawable.Drawable as the app area returns it (Resources.GetDrawable).
// MINIMAL-DECL: owned by views (this whole file)
using Android.Runtime;

namespace Android.Graphics.Drawables
{
	[Register ("android/graphics/drawable/Drawable", DoNotGenerateAcw = true)]
	public abstract partial class Drawable : Java.Lang.Object
	{
	}
}
