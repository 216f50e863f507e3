// Stand-in for the SQLite tables behind Android's contacts and call log providers: rows of named values kept in
// a JSON file in the storage folder, filtered by the SQL selection subset the app writes (=, ==, !=, <, >, LIKE,
// IN (...), IS [NOT] NULL, AND, OR, NOT, parentheses, ? arguments) and ordered by "col [ASC|DESC][, ...] [LIMIT n]".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Android.Content;

namespace Android.Provider
{
	internal sealed class Table
	{
		internal readonly List<Dictionary<string, object>> Rows = new List<Dictionary<string, object>> ();
		long lastId;

		internal long Insert (Dictionary<string, object> row)
		{
			row ["_id"] = ++lastId;
			Rows.Add (row);
			return lastId;
		}

		internal IEnumerable<Dictionary<string, object>> Where (string selection, string[] args) =>
			Rows.Where (r => Matches (r, selection, args)).ToList ();

		internal int Delete (string selection, string[] args) => Rows.RemoveAll (r => Matches (r, selection, args));

		internal int Update (ContentValues values, string selection, string[] args)
		{
			var hit = Where (selection, args).ToList ();
			foreach (var r in hit)
				Put (r, values);
			return hit.Count;
		}

		internal static Dictionary<string, object> Put (Dictionary<string, object> row, ContentValues values)
		{
			foreach (var key in values.KeySet ())
				row [key] = (object) values.GetAsByteArray (key) ?? values.GetAsString (key);
			return row;
		}

		// persistence: {"table": {"lastId": n, "rows": [...]}, ...}

		internal static Dictionary<string, Table> Load (string file, params string[] names)
		{
			var tables = names.ToDictionary (n => n, n => new Table ());
			if (file == null || !File.Exists (file))
				return tables;
			using var doc = JsonDocument.Parse (File.ReadAllText (file));
			foreach (var t in doc.RootElement.EnumerateObject ()) {
				if (!tables.TryGetValue (t.Name, out var table))
					continue;
				table.lastId = t.Value.GetProperty ("lastId").GetInt64 ();
				foreach (var r in t.Value.GetProperty ("rows").EnumerateArray ())
					table.Rows.Add (r.EnumerateObject ().ToDictionary (p => p.Name, p => p.Value.ValueKind == JsonValueKind.Null ? null :
						p.Value.ValueKind == JsonValueKind.Number ? (p.Value.TryGetInt64 (out var l) ? l : (object) p.Value.GetDouble ()) : p.Value.GetString ()));
			}
			return tables;
		}

		internal static void Save (string file, Dictionary<string, Table> tables)
		{
			if (file == null)
				return;
			Directory.CreateDirectory (Path.GetDirectoryName (file));
			File.WriteAllText (file, JsonSerializer.Serialize (tables.ToDictionary (t => t.Key,
				t => new Dictionary<string, object> { ["lastId"] = t.Value.lastId, ["rows"] = t.Value.Rows })));
		}

		// results

		internal static Android.Database.ICursor Cursor (IEnumerable<Dictionary<string, object>> rows, string[] projection,
			string[] allColumns, string sortOrder)
		{
			var list = rows.ToList ();
			int limit = int.MaxValue;
			if (!string.IsNullOrWhiteSpace (sortOrder)) {
				var m = Regex.Match (sortOrder, @"\s*LIMIT\s+(\d+)\s*$", RegexOptions.IgnoreCase);
				if (m.Success) {
					limit = int.Parse (m.Groups [1].Value);
					sortOrder = sortOrder.Substring (0, m.Index);
				}
				var keys = sortOrder.Split (',', StringSplitOptions.RemoveEmptyEntries).Select (k => k.Trim ().Split (' ', StringSplitOptions.RemoveEmptyEntries))
					.Where (k => k.Length > 0).Reverse ();
				foreach (var k in keys) {
					bool desc = k.Length > 1 && k [1].Equals ("DESC", StringComparison.OrdinalIgnoreCase);
					Comparison<Dictionary<string, object>> cmp = (a, b) => Compare (Column (a, k [0]), Column (b, k [0]));
					list = (desc ? list.OrderByDescending (r => r, Comparer<Dictionary<string, object>>.Create (cmp))
						: list.OrderBy (r => r, Comparer<Dictionary<string, object>>.Create (cmp))).ToList ();
				}
			}
			var cols = projection ?? allColumns;
			return new Android.Database.RowCursor (cols, list.Take (limit).Select (r => cols.Select (c => Column (r, c)).ToArray ()).ToList ());
		}

		static object Column (Dictionary<string, object> row, string name) => row.TryGetValue (name, out var v) ? v : null;

		static int Compare (object a, object b)
		{
			if (a == null || b == null)
				return (a == null ? 0 : 1) - (b == null ? 0 : 1);
			if (Number (a) is double x && Number (b) is double y)
				return x.CompareTo (y);
			return string.Compare (Text (a), Text (b), StringComparison.Ordinal);
		}

		static double? Number (object v) =>
			double.TryParse (Text (v), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : null;

		static string Text (object v) => v is byte[] b ? Convert.ToBase64String (b) : Convert.ToString (v, CultureInfo.InvariantCulture);

		// selection

		internal static bool Matches (Dictionary<string, object> row, string selection, string[] args)
		{
			if (string.IsNullOrWhiteSpace (selection))
				return true;
			var tokens = Regex.Matches (selection, @"'(?:[^']|'')*'|[A-Za-z_][A-Za-z0-9_.]*|-?\d+(?:\.\d+)?|==|!=|<>|<=|>=|[=<>(),?]")
				.Select (m => m.Value).ToList ();
			int pos = 0, arg = 0;
			return new Eval (row, tokens, args ?? new string [0]).Or (ref pos, ref arg);
		}

		sealed class Eval
		{
			readonly Dictionary<string, object> row;
			readonly List<string> t;
			readonly string[] args;

			internal Eval (Dictionary<string, object> row, List<string> tokens, string[] args)
			{
				this.row = row;
				t = tokens;
				this.args = args;
			}

			string Peek (int pos) => pos < t.Count ? t [pos] : "";

			bool Is (int pos, string word) => Peek (pos).Equals (word, StringComparison.OrdinalIgnoreCase);

			internal bool Or (ref int pos, ref int arg)
			{
				bool v = And (ref pos, ref arg);
				while (Is (pos, "OR")) {
					pos++;
					v |= And (ref pos, ref arg);
				}
				return v;
			}

			bool And (ref int pos, ref int arg)
			{
				bool v = Term (ref pos, ref arg);
				while (Is (pos, "AND")) {
					pos++;
					v &= Term (ref pos, ref arg);
				}
				return v;
			}

			bool Term (ref int pos, ref int arg)
			{
				if (Is (pos, "NOT")) {
					pos++;
					return !Term (ref pos, ref arg);
				}
				if (Peek (pos) == "(") {
					pos++;
					bool v = Or (ref pos, ref arg);
					pos++; // )
					return v;
				}
				object left = Operand (ref pos, ref arg);
				string op = Peek (pos++).ToUpperInvariant ();
				bool not = false;
				if (op == "NOT") {
					not = true;
					op = Peek (pos++).ToUpperInvariant ();
				}
				bool r;
				switch (op) {
				case "IS":
					if (Is (pos, "NOT")) {
						not = true;
						pos++;
					}
					pos++; // NULL
					r = left == null;
					break;
				case "IN":
					pos++; // (
					var set = new List<object> ();
					while (Peek (pos) != ")" && pos < t.Count) {
						if (Peek (pos) == ",") { pos++; continue; }
						set.Add (Operand (ref pos, ref arg));
					}
					pos++; // )
					r = set.Any (s => Compare (left, s) == 0 && left != null);
					break;
				case "LIKE":
					string pattern = Text (Operand (ref pos, ref arg)) ?? "";
					r = left != null && Regex.IsMatch (Text (left), "^" + Regex.Escape (pattern).Replace ("%", ".*").Replace ("_", ".") + "$",
						RegexOptions.IgnoreCase | RegexOptions.Singleline);
					break;
				default:
					object right = Operand (ref pos, ref arg);
					int c = Compare (left, right);
					r = left != null && right != null && op switch { "=" or "==" => c == 0, "!=" or "<>" => c != 0, "<" => c < 0, ">" => c > 0, "<=" => c <= 0, ">=" => c >= 0, _ => false };
					break;
				}
				return r != not;
			}

			object Operand (ref int pos, ref int arg)
			{
				string s = Peek (pos++);
				if (s == "?")
					return arg < args.Length ? args [arg++] : null;
				if (s.StartsWith ("'"))
					return s.Substring (1, s.Length - 2).Replace ("''", "'");
				if (s.Equals ("NULL", StringComparison.OrdinalIgnoreCase))
					return null;
				if (s.Length > 0 && (char.IsDigit (s [0]) || s [0] == '-'))
					return s;
				return Column (row, s);
			}
		}
	}
}
