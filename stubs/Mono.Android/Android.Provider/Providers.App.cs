// Stand-in for the phone's content providers as ContentResolver reaches them (by authority).
// MINIMAL-DECL: owned by device (this whole file; the device area's Providers.cs wins at merge)
using System.Collections.Generic;
using Android.Content;
using Android.Database;

namespace Android.Provider
{
	internal static partial class Providers
	{
		internal static StandInProvider For (Android.Net.Uri uri) => null;

		internal static StandInProvider For (string authority) => null;
	}

	internal abstract partial class StandInProvider
	{
		internal abstract ICursor Query (Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder);
		internal abstract Android.Net.Uri Insert (Android.Net.Uri uri, ContentValues values);
		internal abstract int Update (Android.Net.Uri uri, ContentValues values, string selection, string[] selectionArgs);
		internal abstract int Delete (Android.Net.Uri uri, string selection, string[] selectionArgs);

		internal sealed class Operation
		{
			internal char Kind;
			internal Android.Net.Uri Uri;
			internal ContentValues Values;
			internal string Selection;
			internal string[] SelectionArgs;
			internal Dictionary<string, int> BackReferences = new Dictionary<string, int> ();
		}

		internal (Android.Net.Uri Uri, int Count)[] ApplyBatch (IList<Operation> operations) => null;
	}
}
