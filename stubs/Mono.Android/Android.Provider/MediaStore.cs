// Stand-in for Android's android.provider.MediaStore: the camera intent actions and media uris (the device has
// no media provider: queries on these uris find nothing), and the device's camera app, which takes a 1x1 grey photo.
using System.Linq;
using Android.Runtime;
using Uri = Android.Net.Uri;

namespace Android.Provider
{
	[Register ("android/provider/MediaStore", DoNotGenerateAcw = true)]
	public partial class MediaStore : Java.Lang.Object
	{
		public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
		public const string ActionVideoCapture = "android.media.action.VIDEO_CAPTURE";
		public const string ExtraOutput = "output";

		/// <summary>The camera app for ACTION_IMAGE_CAPTURE: writes its photo (a 1x1 grey JPEG) to the EXTRA_OUTPUT file uri.</summary>
		internal static bool TakePicture (Uri output)
		{
			if (output?.Scheme != "file")
				return false;
			byte[] huffman (byte cls) => new byte[] { 0xFF, 0xC4, 0, 20, cls, 1 }.Concat (new byte [15]).Concat (new byte[] { 0 }).ToArray ();
			var jpeg = new byte[] { 0xFF, 0xD8, 0xFF, 0xDB, 0, 67, 0 }.Concat (Enumerable.Repeat ((byte) 1, 64))
				.Concat (new byte[] { 0xFF, 0xC0, 0, 11, 8, 0, 1, 0, 1, 1, 1, 0x11, 0 }).Concat (huffman (0)).Concat (huffman (0x10))
				.Concat (new byte[] { 0xFF, 0xDA, 0, 8, 1, 1, 0, 0, 63, 0, 0x3F, 0xFF, 0xD9 });
			global::System.IO.File.WriteAllBytes (output.Path, jpeg.ToArray ());
			return true;
		}

		public partial class Audio
		{
			public partial class Media { public static Uri ExternalContentUri => Uri.Parse ("content://media/external/audio/media"); }
		}

		public partial class Images
		{
			public partial class Media
			{
				public static Uri ExternalContentUri => Uri.Parse ("content://media/external/images/media");
				public static partial class InterfaceConsts { public const string Data = "_data"; }
			}
		}

		public partial class MediaColumns { public const string Data = "_data"; }

		public partial class Video
		{
			public partial class Media { public static Uri ExternalContentUri => Uri.Parse ("content://media/external/video/media"); }
		}
	}
}
