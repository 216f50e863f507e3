// Stand-in for Java's java.io.File: declared here only for the Mapbox binding's signatures.
// MINIMAL-DECL: owned by app
namespace Java.IO
{
	public partial class File : Java.Lang.Object
	{
	}
}
