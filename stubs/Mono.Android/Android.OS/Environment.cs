// Stand-in for Android's android.os.Environment: the shared storage folders, under the device's storage folder.
using System.IO;
using Android.Runtime;

namespace Android.OS
{
	[Register ("android/os/Environment", DoNotGenerateAcw = true)]
	public partial class Environment : Java.Lang.Object
	{
		public const string DirectoryDocuments = "Documents";
		public const string DirectoryDownloads = "Download";
		public const string DirectoryPictures = "Pictures";

		public static Java.IO.File GetExternalStoragePublicDirectory (string type) =>
			new Java.IO.File (Path.Combine (Android.App.Application.StorageDir, "sdcard", type));
	}
}
