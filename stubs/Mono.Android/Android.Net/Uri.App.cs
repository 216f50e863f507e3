// Stand-in for Android's android.net.Uri as the app area uses it (intent data, content URIs).
// MINIMAL-DECL: owned by device (this whole file)
using Android.Runtime;

namespace Android.Net
{
	[Register ("android/net/Uri", DoNotGenerateAcw = true)]
	public partial class Uri : Java.Lang.Object, Android.OS.IParcelable
	{
		readonly string text;

		Uri (string text) { this.text = text; }

		public static Uri Parse (string uriString) => new Uri (uriString);

		public override string ToString () => text;
	}
}
