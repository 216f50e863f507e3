// MINIMAL-DECL: owned by app
// Stand-in for java.io.File (declaration needed by Android.Net.Uri.FromFile until merge).
namespace Java.IO
{
	public partial class File : Java.Lang.Object
	{
		public string AbsolutePath => null;
	}
}
