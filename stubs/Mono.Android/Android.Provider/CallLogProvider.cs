// Stand-in for Android's call log provider (content://call_log/calls): the phone's call list, which the stand-in
// dialer adds to when a call ends.
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Database;

namespace Android.Provider
{
	internal sealed class CallLogProvider : StandInProvider
	{
		static readonly string[] columns = { "_id", "number", "date", "duration", "type", "new", "name", "numbertype", "numberlabel" };

		internal CallLogProvider () : base ("calllog", "calls") { }

		protected override string Authority => CallLog.Authority;

		internal override ICursor Query (Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
		{
			lock (this)
				return Table.Cursor (this ["calls"].Where (selection, selectionArgs), projection, columns, sortOrder);
		}

		internal override Android.Net.Uri Insert (Android.Net.Uri uri, ContentValues values)
		{
			lock (this)
				return Add (Table.Put (new Dictionary<string, object> (), values));
		}

		/// <summary>Adds a call that the phone made or took (type 1 incoming, 2 outgoing, 3 missed).</summary>
		internal Android.Net.Uri Add (string number, int type, long dateMillis, long durationSeconds, string name)
		{
			lock (this)
				return Add (new Dictionary<string, object> { ["number"] = number, ["date"] = dateMillis, ["duration"] = durationSeconds,
					["type"] = type, ["new"] = 1, ["name"] = name, ["numbertype"] = 0, ["numberlabel"] = null });
		}

		Android.Net.Uri Add (Dictionary<string, object> row)
		{
			long id = this ["calls"].Insert (row);
			Save ();
			return UriOf ("calls", id);
		}

		internal override int Update (Android.Net.Uri uri, ContentValues values, string selection, string[] selectionArgs)
		{
			lock (this) {
				int n = this ["calls"].Update (values, selection, selectionArgs);
				Save ();
				return n;
			}
		}

		internal override int Delete (Android.Net.Uri uri, string selection, string[] selectionArgs)
		{
			lock (this) {
				int n = this ["calls"].Delete (selection, selectionArgs);
				Save ();
				return n;
			}
		}
	}
}
