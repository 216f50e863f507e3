// Stand-in for Android's android.media.ExifInterface: a picture's EXIF tags; the device's pictures carry none.
using Android.Runtime;

namespace Android.Media
{
	[Register ("android/media/ExifInterface", DoNotGenerateAcw = true)]
	public partial class ExifInterface : Java.Lang.Object
	{
		public const string TagOrientation = "Orientation";

		public ExifInterface (string filename) { }

		public string GetAttribute (string tag) => null;
	}
}
