// Stand-in for Android's content providers behind ContentResolver: the registry by authority, and the base of
// the contacts and call log providers (tables kept in <storage>/providers/<name>.json).
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Android.Database;

namespace Android.Provider
{
	internal static class Providers
	{
		internal static readonly ContactsProvider Contacts = new ContactsProvider ();
		internal static readonly CallLogProvider CallLog = new CallLogProvider ();

		/// <summary>The provider for a content:// uri or an authority, or null when the device has none.</summary>
		internal static StandInProvider For (Android.Net.Uri uri) => uri == null ? null : For (uri.Authority);

		internal static StandInProvider For (string authority) => authority switch {
			ContactsContract.Authority => Contacts,
			Android.Provider.CallLog.Authority => CallLog,
			_ => null,
		};
	}

	internal abstract class StandInProvider
	{
		readonly string name;
		readonly string[] tableNames;
		Dictionary<string, Table> tables;

		protected StandInProvider (string name, params string[] tableNames)
		{
			this.name = name;
			this.tableNames = tableNames;
		}

		string File => Android.App.Application.StorageDir == null ? null : Path.Combine (Android.App.Application.StorageDir, "providers", name + ".json");

		protected Table this [string table] {
			get {
				if (tables == null) {
					bool fresh = File == null || !System.IO.File.Exists (File);
					tables = Table.Load (File, tableNames);
					if (fresh)
						Seed ();
				}
				return tables [table];
			}
		}

		protected virtual void Seed () { }

		protected void Save () => Table.Save (File, tables);

		protected Android.Net.Uri UriOf (string path, long id) => Android.Net.Uri.Parse ("content://" + Authority + "/" + path + "/" + id);

		protected abstract string Authority { get; }

		internal abstract ICursor Query (Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder);

		internal abstract Android.Net.Uri Insert (Android.Net.Uri uri, ContentValues values);

		internal abstract int Update (Android.Net.Uri uri, ContentValues values, string selection, string[] selectionArgs);

		internal abstract int Delete (Android.Net.Uri uri, string selection, string[] selectionArgs);

		/// <summary>One operation of ContentResolver.ApplyBatch ('i'nsert, 'u'pdate, 'd'elete). A back reference puts the id
		/// of an earlier operation's result (the last segment of its uri) into a column.</summary>
		internal sealed class Operation
		{
			internal char Kind;
			internal Android.Net.Uri Uri;
			internal ContentValues Values;
			internal string Selection;
			internal string[] SelectionArgs;
			internal Dictionary<string, int> BackReferences = new Dictionary<string, int> ();
		}

		/// <summary>Runs the operations in order as one transaction; each result is the inserted row's uri or a row count.</summary>
		internal (Android.Net.Uri Uri, int Count)[] ApplyBatch (IList<Operation> operations)
		{
			lock (this) {
				var results = new (Android.Net.Uri Uri, int Count)[operations.Count];
				for (int i = 0; i < operations.Count; i++) {
					var op = operations [i];
					foreach (var r in op.BackReferences)
						op.Values.Put (r.Key, long.Parse (results [r.Value].Uri.LastPathSegment));
					results [i] = op.Kind == 'i' ? (Insert (op.Uri, op.Values), 1)
						: (null, op.Kind == 'u' ? Update (op.Uri, op.Values, op.Selection, op.SelectionArgs) : Delete (op.Uri, op.Selection, op.SelectionArgs));
				}
				return results;
			}
		}
	}
}
