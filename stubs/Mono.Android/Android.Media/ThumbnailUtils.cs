// Stand-in for Android's android.media.ThumbnailUtils: a thumbnail is the picture scaled to the asked size.
using Android.Graphics;
using Android.Runtime;

namespace Android.Media
{
	[Register ("android/media/ThumbnailUtils", DoNotGenerateAcw = true)]
	public partial class ThumbnailUtils : Java.Lang.Object
	{
		public static Bitmap ExtractThumbnail (Bitmap source, int width, int height) =>
			source == null ? null : Bitmap.CreateScaledBitmap (source, width, height, true);
	}
}
