// Stand-in for Android's android.media.MediaPlayer: plays nothing; a started sound completes at once (its
// Completion event is raised on the UI loop).
using System;
using Android.Content;
using Android.Runtime;

namespace Android.Media
{
	[Register ("android/media/MediaPlayer", DoNotGenerateAcw = true)]
	public partial class MediaPlayer : Java.Lang.Object
	{
		bool playing;

		public event EventHandler Completion;

		public static MediaPlayer Create (Context context, int resid) => resid == 0 ? null : new MediaPlayer ();

		public static MediaPlayer Create (Context context, Android.Net.Uri uri) => uri == null ? null : new MediaPlayer ();

		public void Start ()
		{
			playing = true;
			Android.OS.Looper.PostToMain (() => {
				if (playing) {
					playing = false;
					Completion?.Invoke (this, EventArgs.Empty);
				}
			});
		}

		public void Pause () => playing = false;

		public void Stop () => playing = false;
	}
}
