// Stand-in for Android's android.net.Uri: an immutable URI string split into scheme, authority, path and query.
using System.Text;
using Android.Runtime;

namespace Android.Net
{
	[Register ("android/net/Uri", DoNotGenerateAcw = true)]
	public partial class Uri : Java.Lang.Object, Android.OS.IParcelable
	{
		readonly string text;

		Uri (string text) { this.text = text ?? string.Empty; }

		public static Uri Parse (string uriString) => new Uri (uriString ?? throw new Java.Lang.NullPointerException ("uriString"));

		public static Uri FromFile (Java.IO.File file) => new Uri ("file://" + file.AbsolutePath);

		public static Uri FromParts (string scheme, string ssp, string fragment) =>
			new Uri (scheme + ":" + Encode (ssp) + (fragment == null ? "" : "#" + Encode (fragment)));

		public static Uri WithAppendedPath (Uri baseUri, string pathSegment)
		{
			string s = baseUri.text, rest = "";
			int q = s.IndexOfAny (new[] { '?', '#' });
			if (q >= 0) { rest = s.Substring (q); s = s.Substring (0, q); }
			return new Uri (s.TrimEnd ('/') + "/" + pathSegment + rest);
		}

		public static string Encode (string s)
		{
			if (s == null)
				return null;
			var sb = new StringBuilder ();
			foreach (byte b in Encoding.UTF8.GetBytes (s)) {
				char c = (char) b;
				if (char.IsAsciiLetterOrDigit (c) || "_-!.~'()*".IndexOf (c) >= 0)
					sb.Append (c);
				else
					sb.Append ('%').Append (b.ToString ("X2"));
			}
			return sb.ToString ();
		}

		public static string Decode (string s) => s == null ? null : System.Uri.UnescapeDataString (s);

		int SchemeEnd {
			get {
				int c = text.IndexOf (':');
				return c > 0 && text.IndexOfAny (new[] { '/', '?', '#' }) is int o && (o < 0 || c < o) ? c : -1;
			}
		}

		public string Scheme => SchemeEnd < 0 ? null : text.Substring (0, SchemeEnd);

		public bool IsOpaque => SchemeEnd >= 0 && !text.Substring (SchemeEnd + 1).StartsWith ("/");

		public string SchemeSpecificPart {
			get {
				string s = text.Substring (SchemeEnd + 1);
				int h = s.IndexOf ('#');
				return Decode (h < 0 ? s : s.Substring (0, h));
			}
		}

		// scheme://authority/path?query#fragment, split into (authority, path, query); null parts where absent
		(string, string, string) Parts {
			get {
				if (IsOpaque)
					return (null, null, null);
				string s = text.Substring (SchemeEnd + 1), auth = null, query = null;
				int h = s.IndexOf ('#');
				if (h >= 0) s = s.Substring (0, h);
				int q = s.IndexOf ('?');
				if (q >= 0) { query = s.Substring (q + 1); s = s.Substring (0, q); }
				if (s.StartsWith ("//")) {
					int p = s.IndexOf ('/', 2);
					auth = p < 0 ? s.Substring (2) : s.Substring (2, p - 2);
					s = p < 0 ? "" : s.Substring (p);
				}
				return (auth, s, query);
			}
		}

		public string Authority => Decode (Parts.Item1);

		public string Host => Authority?.Split ('@') [^1].Split (':') [0];

		public string Path => Decode (Parts.Item2);

		public string Query => Decode (Parts.Item3);

		public string LastPathSegment {
			get {
				var path = Parts.Item2;
				if (string.IsNullOrEmpty (path))
					return null;
				var segs = path.Split ('/', System.StringSplitOptions.RemoveEmptyEntries);
				return segs.Length == 0 ? null : Decode (segs [^1]);
			}
		}

		public override string ToString () => text;

		public override bool Equals (object obj) => obj is Uri u && u.text == text;

		public override int GetHashCode () => text.GetHashCode ();
	}
}
