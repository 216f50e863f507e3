// Stand-in for Android's android.content.ContentResolver, ContentValues, ContentUris, ContentProviderOperation and
// ContentProviderResult: calls go to the device's content provider for the URI's authority (contacts, call log:
// Android.Provider.Providers; media: MediaStore); an unknown authority answers null / 0 as Android does.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Database;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Uri = Android.Net.Uri;

namespace Android.Content
{
	[Register ("android/content/ContentResolver", DoNotGenerateAcw = true)]
	public partial class ContentResolver : Java.Lang.Object
	{
		internal static readonly ContentResolver Instance = new ContentResolver ();

		public const string SchemeContent = "content";

		ContentResolver () { }

		/// <summary>The file of a file uri or of a media uri's row; null when there is no such row.</summary>
		public System.IO.Stream OpenInputStream (Uri uri)
		{
			string path = uri.Scheme == "file" ? uri.Path : MediaStore.Query (uri) is ICursor row && row.MoveToFirst () ? row.GetString (0) : null;
			return path == null ? null : System.IO.File.OpenRead (path);
		}

		public ICursor Query (Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) =>
			uri?.Authority == "media" ? MediaStore.Query (uri) : Providers.For (uri)?.Query (uri, projection, selection, selectionArgs, sortOrder);

		public Uri Insert (Uri url, ContentValues values) => Providers.For (url)?.Insert (url, values);

		public int Update (Uri uri, ContentValues values, string where, string[] selectionArgs) =>
			Providers.For (uri)?.Update (uri, values, where, selectionArgs) ?? 0;

		public int Delete (Uri url, string where, string[] selectionArgs) => Providers.For (url)?.Delete (url, where, selectionArgs) ?? 0;

		/// <summary>Applies the operations in order; a back reference takes the id at the end of an earlier result's URI.</summary>
		public ContentProviderResult[] ApplyBatch (string authority, IList<ContentProviderOperation> operations)
		{
			var provider = Providers.For (authority) ?? throw new OperationApplicationException ("Unknown authority " + authority);
			return provider.ApplyBatch (operations.Select (o => o.Operation).ToList ())
				.Select (r => new ContentProviderResult { Uri = r.Uri, Count = r.Uri == null ? new Java.Lang.Integer (r.Count) : null }).ToArray ();
		}
	}

	[Register ("android/content/ContentValues", DoNotGenerateAcw = true)]
	public sealed partial class ContentValues : Java.Lang.Object, IParcelable
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		public void Put (string key, string value) => values [key] = value;
		public void Put (string key, int value) => values [key] = value;
		public void Put (string key, long value) => values [key] = value;
		public void Put (string key, double value) => values [key] = value;
		public void Put (string key, byte[] value) => values [key] = value;

		public ICollection<string> KeySet () => values.Keys.ToList ();

		public string GetAsString (string key) =>
			values.TryGetValue (key, out var v) && v != null ? Convert.ToString (v, System.Globalization.CultureInfo.InvariantCulture) : null;

		public byte[] GetAsByteArray (string key) => values.TryGetValue (key, out var v) ? v as byte[] : null;
	}

	[Register ("android/content/ContentUris", DoNotGenerateAcw = true)]
	public partial class ContentUris : Java.Lang.Object
	{
		public static Uri WithAppendedId (Uri contentUri, long id) => Uri.Parse (contentUri.ToString ().TrimEnd ('/') + "/" + id);
	}

	[Register ("android/content/ContentProviderOperation", DoNotGenerateAcw = true)]
	public partial class ContentProviderOperation : Java.Lang.Object, IParcelable
	{
		internal readonly StandInProvider.Operation Operation = new StandInProvider.Operation { Values = new ContentValues () };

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
				op.Operation.Kind = kind;
				op.Operation.Uri = uri;
			}

			/// <summary>A Java value: a boxed integer or a string.</summary>
			public Builder WithValue (string key, Java.Lang.Object value)
			{
				if (value is Java.Lang.Integer i)
					op.Operation.Values.Put (key, i.IntValue ());
				else
					op.Operation.Values.Put (key, value?.ToString ());
				return this;
			}

			public Builder WithValueBackReference (string key, int previousResult)
			{
				op.Operation.BackReferences [key] = previousResult;
				return this;
			}

			public Builder WithSelection (string selection, string[] selectionArgs)
			{
				op.Operation.Selection = selection;
				op.Operation.SelectionArgs = selectionArgs;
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
