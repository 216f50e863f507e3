// Stand-in for Android's android.provider.MediaStore: the camera intent actions and media uris (the media provider
// knows the files the device's apps handed out), and the device's camera app, which takes a 1x1 grey photo, its
// camcorder and sound recorder, and its gallery / file manager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Android.Content;
using Android.Database;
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

		static readonly List<string> media = new List<string> ();   // the media provider's rows: id = position + 1

		/// <summary>The camcorder and sound recorder (a new clip in the shared storage) and the gallery / file manager (the newest
		/// file of the asked type there) answering their intents: a media uri (a file uri for any type), or null when the
		/// intent is not theirs or nothing fits.</summary>
		internal static Uri Pick (Intent intent)
		{
			if (intent.Action == Intent.ActionChooser)
				intent = intent.GetParcelableExtra (Intent.ExtraIntent) as Intent;
			string kind = intent?.Action switch {
				ActionVideoCapture => "video",
				"android.provider.MediaStore.RECORD_SOUND" => "audio",
				Intent.ActionGetContent => (intent.Type ?? "*/*").Split ('/') [0],
				_ => null,
			};
			string sdcard = Path.Combine (Android.App.Application.StorageDir, "sdcard"), file;
			if (kind == null)
				return null;
			if (intent.Action != Intent.ActionGetContent) {
				file = Path.Combine (sdcard, kind == "video" ? "DCIM" : "Recordings", DateTime.Now.ToString ("yyyyMMdd_HHmmssfff") + (kind == "video" ? ".mp4" : ".m4a"));
				Directory.CreateDirectory (Path.GetDirectoryName (file));
				File.WriteAllBytes (file, Encoding.ASCII.GetBytes ("stand-in " + kind + " clip"));
			} else {
				var types = kind switch { "image" => new[] { ".jpg", ".png" }, "video" => new[] { ".mp4" }, "audio" => new[] { ".m4a", ".mp3" }, _ => null };
				file = !Directory.Exists (sdcard) ? null : Directory.GetFiles (sdcard, "*", SearchOption.AllDirectories)
					.Where (f => types == null || types.Contains (Path.GetExtension (f).ToLowerInvariant ())).OrderBy (File.GetLastWriteTimeUtc).LastOrDefault ();
				if (file == null || types == null)
					return file == null ? null : Uri.FromFile (new Java.IO.File (file));
			}
			int id;
			lock (media) {
				media.Add (file);
				id = media.Count;
			}
			return Uri.Parse ("content://media/external/" + (kind == "image" ? "images" : kind) + "/media/" + id);
		}

		/// <summary>The media provider: a media uri's row holds its file (_data).</summary>
		internal static ICursor Query (Uri uri)
		{
			lock (media)
				return int.TryParse (uri.LastPathSegment, out int id) && id > 0 && id <= media.Count
					? new RowCursor (new[] { MediaColumns.Data }, new List<object[]> { new object[] { media [id - 1] } }) : null;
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
