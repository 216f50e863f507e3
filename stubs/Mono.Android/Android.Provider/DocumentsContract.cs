// Stand-in for Android's android.provider.DocumentsContract: document uris
// (content://<authority>/document/<id>).
using Android.Content;
using Android.Runtime;
using Uri = Android.Net.Uri;

namespace Android.Provider
{
	[Register ("android/provider/DocumentsContract", DoNotGenerateAcw = true)]
	public partial class DocumentsContract : Java.Lang.Object
	{
		public static bool IsDocumentUri (Context context, Uri uri) =>
			uri?.Scheme == "content" && (uri.Path ?? "").Split ('/', global::System.StringSplitOptions.RemoveEmptyEntries) is var p && p.Length == 2 && p [0] == "document";

		public static string GetDocumentId (Uri documentUri) => IsDocumentUri (null, documentUri) ? documentUri.LastPathSegment : throw new Java.Lang.IllegalArgumentException ("Invalid URI: " + documentUri);
	}
}
