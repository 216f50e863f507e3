// Stand-in for java.io.OutputStream and FileOutputStream: writes to a file on the host's file system.
using Android.Runtime;

namespace Java.IO
{
	[Register ("java/io/OutputStream", DoNotGenerateAcw = true)]
	public abstract partial class OutputStream : Java.Lang.Object, ICloseable
	{
		public abstract void Write (byte[] buffer);

		public virtual void Close () { }
	}

	[Register ("java/io/FileOutputStream", DoNotGenerateAcw = true)]
	public partial class FileOutputStream : OutputStream
	{
		readonly System.IO.FileStream stream;

		public FileOutputStream (File file)
		{
			try {
				stream = new System.IO.FileStream (file.Path, System.IO.FileMode.Create, System.IO.FileAccess.Write);
			} catch (System.IO.IOException e) {
				throw new FileNotFoundException (file.Path + ": " + e.Message);
			} catch (System.UnauthorizedAccessException e) {
				throw new FileNotFoundException (file.Path + ": " + e.Message);
			}
		}

		public override void Write (byte[] buffer) => stream.Write (buffer, 0, buffer.Length);

		public override void Close () => stream.Dispose ();
	}
}
