// Stand-in for Android's android.graphics.Bitmap and BitmapFactory as the app area uses them (notification large
// icon, drawables).
// MINIMAL-DECL: owned by views (this whole file)
using Android.Content.Res;
using Android.Runtime;

namespace Android.Graphics
{
	[Register ("android/graphics/Bitmap", DoNotGenerateAcw = true)]
	public sealed partial class Bitmap : Java.Lang.Object
	{
	}

	[Register ("android/graphics/BitmapFactory", DoNotGenerateAcw = true)]
	public partial class BitmapFactory : Java.Lang.Object
	{
		public static Bitmap DecodeResource (Resources res, int id) => new Bitmap ();
	}
}
