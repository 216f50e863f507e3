// Stand-in for Android's contacts provider (content://com.android.contacts): raw contacts, their data rows and
// groups, with the contacts, data and phone_lookup views the app reads. One contact per raw contact (no
// aggregation); a contact's lookup key is "r<id>". Seeded from the device setting "contacts".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Database;
using Kinds = Android.Provider.ContactsContract.CommonDataKinds;

namespace Android.Provider
{
	internal sealed class ContactsProvider : StandInProvider
	{
		static readonly string[] contactColumns = { "_id", "lookup", "display_name", "photo_id", "has_phone_number", "starred", "in_visible_group" };
		static readonly string[] lookupColumns = { "_id", "lookup", "display_name", "number", "type", "label" };
		static readonly string[] dataColumns = { "_id", "raw_contact_id", "contact_id", "lookup", "display_name", "mimetype", "is_primary",
			"is_super_primary", "data1", "data2", "data3", "data4", "data5", "data6", "data7", "data8", "data9", "data10", "data11", "data12",
			"data13", "data14", "data15" };
		static readonly string[] rawColumns = { "_id", "contact_id", "account_type", "account_name", "deleted" };
		static readonly string[] groupColumns = { "_id", "title", "group_visible", "account_type", "account_name", "deleted" };

		internal ContactsProvider () : base ("contacts", "raw_contacts", "data", "groups") { }

		protected override string Authority => ContactsContract.Authority;

		protected override void Seed ()
		{
			foreach (var entry in (Android.App.DeviceSettings.Get ("contacts") ?? "").Split (';', StringSplitOptions.RemoveEmptyEntries)) {
				var f = entry.Split ('|');
				long raw = this ["raw_contacts"].Insert (new Dictionary<string, object> ());
				this ["raw_contacts"].Rows [^1] ["contact_id"] = raw;
				var name = f [0].Trim ().Split (' ', 2);
				AddData (raw, Kinds.StructuredName.ContentItemType, f [0].Trim (), name [0], name.Length > 1 ? name [1] : null);
				if (f.Length > 1)
					AddData (raw, Kinds.Phone.ContentItemType, f [1].Trim (), "2", null);
				if (f.Length > 2)
					AddData (raw, "vnd.android.cursor.item/email_v2", f [2].Trim (), "2", null);
			}
			Save ();
		}

		void AddData (long raw, string mimetype, string data1, string data2, string data3) =>
			this ["data"].Insert (new Dictionary<string, object> { ["raw_contact_id"] = raw, ["mimetype"] = mimetype,
				["data1"] = data1, ["data2"] = data2, ["data3"] = data3 });

		static string Text (Dictionary<string, object> row, string column) =>
			row.TryGetValue (column, out var v) && v != null ? Convert.ToString (v, System.Globalization.CultureInfo.InvariantCulture) : null;

		IEnumerable<Dictionary<string, object>> DataOf (string rawId) =>
			this ["data"].Rows.Where (d => Text (d, "raw_contact_id") == rawId);

		string DisplayName (string rawId)
		{
			var rows = DataOf (rawId).ToList ();
			var n = rows.FirstOrDefault (d => Text (d, "mimetype") == Kinds.StructuredName.ContentItemType);
			if (n != null) {
				if (!string.IsNullOrEmpty (Text (n, "data1")))
					return Text (n, "data1");
				var given = string.Join (" ", new[] { Text (n, "data2"), Text (n, "data3") }.Where (s => !string.IsNullOrEmpty (s)));
				if (given.Length > 0)
					return given;
			}
			return rows.Where (d => Text (d, "mimetype") == Kinds.Phone.ContentItemType).Select (d => Text (d, "data1")).FirstOrDefault ();
		}

		Dictionary<string, object> ContactView (Dictionary<string, object> raw)
		{
			string id = Text (raw, "_id");
			var data = DataOf (id).ToList ();
			return new Dictionary<string, object> { ["_id"] = raw ["_id"], ["lookup"] = "r" + id, ["display_name"] = DisplayName (id),
				["photo_id"] = data.Where (d => Text (d, "mimetype") == Kinds.Photo.ContentItemType).Select (d => d ["_id"]).FirstOrDefault (),
				["has_phone_number"] = data.Any (d => Text (d, "mimetype") == Kinds.Phone.ContentItemType) ? 1 : 0,
				["starred"] = 0, ["in_visible_group"] = 1 };
		}

		Dictionary<string, object> DataView (Dictionary<string, object> data)
		{
			var view = new Dictionary<string, object> (data);
			string raw = Text (data, "raw_contact_id");
			view ["contact_id"] = data ["raw_contact_id"];
			view ["lookup"] = "r" + raw;
			view ["display_name"] = DisplayName (raw);
			return view;
		}

		static bool SameNumber (string a, string b)
		{
			string da = new string ((a ?? "").Where (char.IsDigit).ToArray ()), db = new string ((b ?? "").Where (char.IsDigit).ToArray ());
			if (da.Length == 0 || db.Length == 0)
				return false;
			return da == db || (da.Length >= 7 && db.Length >= 7 && da [^7..] == db [^7..]);
		}

		IEnumerable<Dictionary<string, object>> PhoneLookup (string number) =>
			this ["data"].Rows.Where (d => Text (d, "mimetype") == Kinds.Phone.ContentItemType && SameNumber (Text (d, "data1"), number))
				.Select (d => new Dictionary<string, object> { ["_id"] = d ["raw_contact_id"], ["lookup"] = "r" + Text (d, "raw_contact_id"),
					["display_name"] = DisplayName (Text (d, "raw_contact_id")), ["number"] = d ["data1"], ["type"] = Text (d, "data2"),
					["label"] = Text (d, "data3") });

		static string[] Path (Android.Net.Uri uri) => (uri.Path ?? "").Split ('/', StringSplitOptions.RemoveEmptyEntries);

		internal override ICursor Query (Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
		{
			lock (this) {
				var p = Path (uri);
				switch (p.FirstOrDefault ()) {
				case "contacts":
					var contacts = this ["raw_contacts"].Rows.Where (r => p.Length < 2 || Text (r, "_id") == p [1]).Select (ContactView);
					return Table.Cursor (contacts.Where (c => Table.Matches (c, selection, selectionArgs)), projection, contactColumns, sortOrder);
				case "phone_lookup":
					var hits = PhoneLookup (uri.LastPathSegment).Where (c => Table.Matches (c, selection, selectionArgs));
					return Table.Cursor (hits, projection, lookupColumns, sortOrder);
				case "data":
					var data = this ["data"].Rows.Select (DataView).Where (d => Table.Matches (d, selection, selectionArgs));
					return Table.Cursor (data, projection, dataColumns, sortOrder);
				case "raw_contacts":
					return Table.Cursor (this ["raw_contacts"].Where (selection, selectionArgs), projection, rawColumns, sortOrder);
				case "groups":
					return Table.Cursor (this ["groups"].Where (selection, selectionArgs), projection, groupColumns, sortOrder);
				default:
					return null;
				}
			}
		}

		internal override Android.Net.Uri Insert (Android.Net.Uri uri, ContentValues values)
		{
			lock (this) {
				string table = Path (uri).FirstOrDefault ();
				if (table != "raw_contacts" && table != "data" && table != "groups")
					return null;
				var row = Table.Put (new Dictionary<string, object> (), values);
				long id = this [table].Insert (row);
				if (table == "raw_contacts")
					row ["contact_id"] = id;
				Save ();
				return UriOf (table, id);
			}
		}

		internal override int Update (Android.Net.Uri uri, ContentValues values, string selection, string[] selectionArgs)
		{
			lock (this) {
				string table = Path (uri).FirstOrDefault ();
				if (table != "raw_contacts" && table != "data" && table != "groups")
					return 0;
				int n = this [table].Update (values, selection, selectionArgs);
				Save ();
				return n;
			}
		}

		internal override int Delete (Android.Net.Uri uri, string selection, string[] selectionArgs)
		{
			lock (this) {
				var p = Path (uri);
				int n;
				if (p.Length >= 3 && p [0] == "contacts" && p [1] == "lookup")
					n = DeleteRaw (r => "r" + Text (r, "_id") == p [2]);
				else if (p.FirstOrDefault () == "raw_contacts")
					n = DeleteRaw (r => Table.Matches (r, selection, selectionArgs));
				else if (p.FirstOrDefault () == "data")
					n = this ["data"].Rows.RemoveAll (d => Table.Matches (DataView (d), selection, selectionArgs));
				else if (p.FirstOrDefault () == "groups")
					n = this ["groups"].Delete (selection, selectionArgs);
				else
					return 0;
				Save ();
				return n;
			}
		}

		int DeleteRaw (Predicate<Dictionary<string, object>> which)
		{
			var ids = this ["raw_contacts"].Rows.Where (r => which (r)).Select (r => Text (r, "_id")).ToList ();
			this ["data"].Rows.RemoveAll (d => ids.Contains (Text (d, "raw_contact_id")));
			return this ["raw_contacts"].Rows.RemoveAll (r => ids.Contains (Text (r, "_id")));
		}

		/// <summary>The photo of a contact (Contacts.OpenContactPhotoInputStream), or null.</summary>
		internal Stream Photo (string contactId)
		{
			lock (this) {
				var v = DataOf (contactId).Where (d => Text (d, "mimetype") == Kinds.Photo.ContentItemType)
					.Select (d => d.TryGetValue ("data15", out var b) ? b : null).FirstOrDefault (b => b != null);
				return v == null ? null : new MemoryStream (v as byte[] ?? Convert.FromBase64String ((string) v));
			}
		}

		/// <summary>The display name of the contact that has this number, or null (the call log's cached name).</summary>
		internal string NameOf (string number)
		{
			lock (this)
				return PhoneLookup (number).Select (r => (string) r ["display_name"]).FirstOrDefault ();
		}
	}
}
