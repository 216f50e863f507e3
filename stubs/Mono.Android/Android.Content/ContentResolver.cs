// Stand-in for Android's android.content.ContentResolver, ContentValues, ContentUris, ContentProviderOperation and
// ContentProviderResult: calls go to the content provider registered for the URI's authority (the device's
// contacts, call log ...); an unknown authority answers null / 0 as Android does.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Database;
using Android.OS;
using Android.Runtime;
using Uri = Android.Net.Uri;

namespace Android.Content
{
	[Register ("android/content/ContentResolver", DoNotGenerateAcw = true)]
	public partial class ContentResolver : Java.Lang.Object
	{
		/// <summary>A content provider of the device (android.content.ContentProvider), registered by authority.</summary>
		internal interface IProvider
		{
			ICursor Query (Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder);
			Uri Insert (Uri uri, ContentValues values);
			int Update (Uri uri, ContentValues values, string selection, string[] selectionArgs);
			int Delete (Uri uri, string selection, string[] selectionArgs);
		}

		/// <summary>The providers by authority ("com.android.contacts", "call_log", "settings" ...).</summary>
		internal static readonly Dictionary<string, IProvider> Providers = new Dictionary<string, IProvider> ();

		internal static readonly ContentResolver Instance = new ContentResolver ();

		ContentResolver () { }

		/// <summary>The authority of a content URI (content://authority/path).</summary>
		internal static string AuthorityOf (Uri uri)
		{
			string s = uri?.ToString () ?? "";
			int start = s.IndexOf ("://");
			if (start < 0)
				return null;
			int end = s.IndexOfAny (new [] { '/', '?', '#' }, start + 3);
			return s.Substring (start + 3, (end < 0 ? s.Length : end) - start - 3);
		}

		static IProvider Provider (string authority)
		{
			lock (Providers)
				return authority != null && Providers.TryGetValue (authority, out var p) ? p : null;
		}

		public ICursor Query (Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) =>
			Provider (AuthorityOf (uri))?.Query (uri, projection, selection, selectionArgs, sortOrder);

		public Uri Insert (Uri url, ContentValues values) => Provider (AuthorityOf (url))?.Insert (url, values);

		public int Update (Uri uri, ContentValues values, string where, string[] selectionArgs) =>
			Provider (AuthorityOf (uri))?.Update (uri, values, where, selectionArgs) ?? 0;

		public int Delete (Uri url, string where, string[] selectionArgs) => Provider (AuthorityOf (url))?.Delete (url, where, selectionArgs) ?? 0;

		/// <summary>Applies the operations in order; a back reference takes the id at the end of an earlier result's URI.</summary>
		public ContentProviderResult[] ApplyBatch (string authority, IList<ContentProviderOperation> operations)
		{
			var provider = Provider (authority) ?? throw new OperationApplicationException ("Unknown authority " + authority);
			var results = new ContentProviderResult [operations.Count];
			for (int i = 0; i < operations.Count; i++) {
				var op = operations [i];
				var values = new ContentValues ();
				foreach (var v in op.Values)
					values.Values [v.Key] = v.Value;
				foreach (var r in op.BackReferences) {
					string uri = results [r.Value].Uri?.ToString () ?? "";
					values.Values [r.Key] = long.Parse (uri.Substring (uri.LastIndexOf ('/') + 1));
				}
				results [i] = op.Kind switch {
					'i' => new ContentProviderResult { Uri = provider.Insert (op.Uri, values) },
					'u' => new ContentProviderResult { Count = new Java.Lang.Integer (provider.Update (op.Uri, values, op.Selection, op.SelectionArgs)) },
					_ => new ContentProviderResult { Count = new Java.Lang.Integer (provider.Delete (op.Uri, op.Selection, op.SelectionArgs)) },
				};
			}
			return results;
		}
	}

	[Register ("android/content/ContentValues", DoNotGenerateAcw = true)]
	public sealed partial class ContentValues : Java.Lang.Object, IParcelable
	{
		/// <summary>The values by column (string, int, long, double ...), as a provider reads them.</summary>
		internal readonly Dictionary<string, object> Values = new Dictionary<string, object> ();

		public void Put (string key, string value) => Values [key] = value;
		public void Put (string key, int value) => Values [key] = value;
		public void Put (string key, long value) => Values [key] = value;
		public void Put (string key, double value) => Values [key] = value;
	}

	[Register ("android/content/ContentUris", DoNotGenerateAcw = true)]
	public partial class ContentUris : Java.Lang.Object
	{
		public static Uri WithAppendedId (Uri contentUri, long id) => Uri.Parse (contentUri.ToString ().TrimEnd ('/') + "/" + id);
	}

	[Register ("android/content/ContentProviderOperation", DoNotGenerateAcw = true)]
	public partial class ContentProviderOperation : Java.Lang.Object, IParcelable
	{
		internal char Kind;
		internal Uri Uri;
		internal string Selection;
		internal string[] SelectionArgs;
		internal readonly Dictionary<string, object> Values = new Dictionary<string, object> ();
		internal readonly Dictionary<string, int> BackReferences = new Dictionary<string, int> ();

		ContentProviderOperation () { }

		public static Builder NewInsert (Uri uri) => new Builder ('i', uri);
		public static Builder NewUpdate (Uri uri) => new Builder ('u', uri);
		public static Builder NewDelete (Uri uri) => new Builder ('d', uri);

		[Register ("android/content/ContentProviderOperation$Builder", DoNotGenerateAcw = true)]
		public partial class Builder : Java.Lang.Object
		{
			readonly ContentProviderOperation op = new ContentProviderOperation ();

			internal Builder (char kind, Uri uri)
			{
				op.Kind = kind;
				op.Uri = uri;
			}

			/// <summary>A Java value: a string, or an int for a boxed integer.</summary>
			public Builder WithValue (string key, Java.Lang.Object value)
			{
				op.Values [key] = value is Java.Lang.Integer i ? i.IntValue () : (object) value?.ToString ();
				return this;
			}

			public Builder WithValueBackReference (string key, int previousResult)
			{
				op.BackReferences [key] = previousResult;
				return this;
			}

			public Builder WithSelection (string selection, string[] selectionArgs)
			{
				op.Selection = selection;
				op.SelectionArgs = selectionArgs;
				return this;
			}

			public ContentProviderOperation Build () => op;
		}
	}

	[Register ("android/content/ContentProviderResult", DoNotGenerateAcw = true)]
	public partial class ContentProviderResult : Java.Lang.Object, IParcelable
	{
		public Uri Uri { get; internal set; }

		public Java.Lang.Integer Count { get; internal set; }
	}

	[Register ("android/content/Loader", DoNotGenerateAcw = true)]
	public partial class Loader : Java.Lang.Object
	{
		public Loader (Context context) { }
	}

	[Register ("android/content/CursorLoader", DoNotGenerateAcw = true)]
	public partial class CursorLoader : Loader
	{
		public CursorLoader (Context context) : base (context) { }
	}
}
