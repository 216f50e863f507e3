// Stand-in for Android's android.graphics.drawable.Drawable and BitmapDrawable as the app area returns them
// (Resources.GetDrawable).
// MINIMAL-DECL: owned by views (this whole file)
using Android.Content.Res;
using Android.Runtime;

namespace Android.Graphics.Drawables
{
	[Register ("android/graphics/drawable/Drawable", DoNotGenerateAcw = true)]
	public abstract partial class Drawable : Java.Lang.Object
	{
	}

	[Register ("android/graphics/drawable/BitmapDrawable", DoNotGenerateAcw = true)]
	public partial class BitmapDrawable : Drawable
	{
		public BitmapDrawable (Resources res, Bitmap bitmap) { }
	}
}
