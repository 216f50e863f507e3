// Stand-in for Android's android.provider.MediaStore: the camera intent actions and media uris (the device has
// no media provider: queries on these uris find nothing).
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
