// MINIMAL-DECL: owned by views
// Stand-in for Android's android.graphics.Bitmap and BitmapFactory (declarations needed by ThumbnailUtils and the
// library stand-ins until merge).
namespace Android.Graphics
{
	public partial class Bitmap : Java.Lang.Object, Android.OS.IParcelable
	{
		public static Bitmap CreateScaledBitmap (Bitmap src, int dstWidth, int dstHeight, bool filter) => src;
	}

	public partial class BitmapFactory : Java.Lang.Object
	{
		public static Bitmap DecodeStream (System.IO.Stream stream) => null;
	}
}
