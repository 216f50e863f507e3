// Stand-in for java.io.Closeable.
using Android.Runtime;

namespace Java.IO
{
	[Register ("java/io/Closeable", "", "")]
	public partial interface ICloseable : IJavaObject
	{
		void Close ();
	}
}
