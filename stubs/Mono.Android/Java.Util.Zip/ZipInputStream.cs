// Stand-in for java.util.zip.ZipInputStream and ZipEntry: reads a zip stream entry by entry (System.IO.Compression).
using System.IO;
using System.IO.Compression;
using Android.Runtime;

namespace Java.Util.Zip
{
	[Register ("java/util/zip/ZipEntry", DoNotGenerateAcw = true)]
	public partial class ZipEntry : Java.Lang.Object
	{
		internal ZipEntry (string name) { Name = name; }

		public string Name { get; }

		public bool IsDirectory => Name.EndsWith ("/");
	}

	[Register ("java/util/zip/ZipInputStream", DoNotGenerateAcw = true)]
	public partial class ZipInputStream : Java.Lang.Object
	{
		readonly ZipArchive archive;
		int next;
		Stream current;

		public ZipInputStream (Stream input) { archive = new ZipArchive (input, ZipArchiveMode.Read); }

		/// <summary>Moves to the next entry (closing the current one); null at the end.</summary>
		public ZipEntry NextEntry {
			get {
				current?.Dispose ();
				current = null;
				if (next >= archive.Entries.Count)
					return null;
				var entry = archive.Entries [next++];
				if (!entry.FullName.EndsWith ("/"))
					current = entry.Open ();
				return new ZipEntry (entry.FullName);
			}
		}

		/// <summary>Reads from the current entry; -1 at its end.</summary>
		public int Read (byte[] buffer, int offset, int count)
		{
			int n = current == null ? 0 : current.Read (buffer, offset, count);
			return n > 0 ? n : -1;
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing) {
				current?.Dispose ();
				archive.Dispose ();
			}
		}
	}
}
