// Stand-in for Android's android.widget.VideoView and MediaController: a player that keeps what it was given to play and whether it plays; nothing is decoded.
using System;
using System.Text;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.Widget
{
	[Register ("android/widget/VideoView", DoNotGenerateAcw = true)]
	public partial class VideoView : SurfaceView
	{
		public VideoView (Context context) : base (context) { }

		protected VideoView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		internal string Source { get; private set; }
		internal bool IsPlaying { get; private set; }

		public event EventHandler Completion;

		public void SetVideoPath (string path) => Source = path;
		public void SetVideoURI (Android.Net.Uri uri) => Source = uri?.ToString ();
		public void SetMediaController (MediaController controller) { }
		public void Start () => IsPlaying = Source != null;
		public void Pause () => IsPlaying = false;
		public void SeekTo (int msec) { }

		/// <summary>The stream came to its end (the host ends it).</summary>
		internal void Complete ()
		{
			IsPlaying = false;
			Completion?.Invoke (this, EventArgs.Empty);
		}

		internal override void DescribeState (StringBuilder into) => into.Append (" video:").Append (Source).Append (IsPlaying ? " (playing)" : "");
	}

	[Register ("android/widget/MediaController", DoNotGenerateAcw = true)]
	public partial class MediaController : FrameLayout
	{
		public MediaController (Context context) : base (context) { }

		protected MediaController (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}
}
