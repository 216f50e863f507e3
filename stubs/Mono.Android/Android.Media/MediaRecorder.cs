// Stand-in for Android's android.media.MediaRecorder (the app only declares one; no member is called).
using Android.Runtime;

namespace Android.Media
{
	[Register ("android/media/MediaRecorder", DoNotGenerateAcw = true)]
	public partial class MediaRecorder : Java.Lang.Object { }
}
