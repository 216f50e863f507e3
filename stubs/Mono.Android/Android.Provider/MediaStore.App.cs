// Stand-in for Android's android.provider.MediaStore and the phone's camera app as the app area hands them a capture intent.
// MINIMAL-DECL: owned by device (this whole file)
using Android.Runtime;

namespace Android.Provider
{
	[Register ("android/provider/MediaStore", DoNotGenerateAcw = true)]
	public partial class MediaStore : Java.Lang.Object
	{
		public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
		public const string ExtraOutput = "output";

		internal static bool TakePicture (Android.Net.Uri output) => false;
	}
}
