// Stand-in for java.io.File: a path on the device's storage (the host's file system).
using Android.Runtime;

namespace Java.IO
{
	[Register ("java/io/File", DoNotGenerateAcw = true)]
	public partial class File : Java.Lang.Object
	{
		public File (string pathname) { Path = pathname; }

		public File (File parent, string child) { Path = System.IO.Path.Combine (parent.Path, child); }

		public string Path { get; }

		public string AbsolutePath => System.IO.Path.GetFullPath (Path);

		public bool Exists () => System.IO.File.Exists (Path) || System.IO.Directory.Exists (Path);

		public bool Mkdirs ()
		{
			if (Exists ())
				return false;
			System.IO.Directory.CreateDirectory (Path);
			return true;
		}

		public bool Delete ()
		{
			if (System.IO.File.Exists (Path))
				System.IO.File.Delete (Path);
			else if (System.IO.Directory.Exists (Path) && System.IO.Directory.GetFileSystemEntries (Path).Length == 0)
				System.IO.Directory.Delete (Path);
			else
				return false;
			return true;
		}

		public static File CreateTempFile (string prefix, string suffix, File directory)
		{
			string dir = directory?.Path ?? System.IO.Path.GetTempPath ();
			System.IO.Directory.CreateDirectory (dir);
			string path;
			do
				path = System.IO.Path.Combine (dir, prefix + System.Random.Shared.NextInt64 (long.MaxValue) + (suffix ?? ".tmp"));
			while (System.IO.File.Exists (path));
			System.IO.File.WriteAllBytes (path, new byte [0]);
			return new File (path);
		}

		public override string ToString () => Path;
	}
}
