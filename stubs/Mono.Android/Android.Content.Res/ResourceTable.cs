// Stand-in for the app's generated resource ids (Resource.designer) and compiled resources: ids are given by name
// on demand from the app's Resources folder (layout/, drawable*/, raw/, values/*.xml) and stay stable within a run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Android.Content.Res
{
	internal static partial class ResourceTable
	{
		static readonly object gate = new object ();
		static readonly Dictionary<string, int> ids = new Dictionary<string, int> (StringComparer.Ordinal);
		static readonly Dictionary<int, (string Type, string Name)> names = new Dictionary<int, (string, string)> ();
		static readonly Dictionary<string, int> typeCodes = new Dictionary<string, int> ();
		static Dictionary<string, string> values;
		static string dir;

		/// <summary>The app's Resources folder (set by the host; by default Resources beside the app).</summary>
		internal static string ResourcesDir {
			get => dir ??= Path.Combine (AppContext.BaseDirectory, "Resources");
			set {
				lock (gate) {
					dir = value;
					values = null;
				}
			}
		}

		/// <summary>The id of a resource; ids of type "id" are made on demand, other types are 0 when the app has none.</summary>
		internal static int Id (string type, string name)
		{
			if (string.IsNullOrEmpty (type) || string.IsNullOrEmpty (name))
				return 0;
			if (type == "style")
				name = name.Replace ('.', '_');
			lock (gate) {
				string key = type + "/" + name;
				if (ids.TryGetValue (key, out int id))
					return id;
				if (type != "id" && !Exists (type, name))
					return 0;
				if (!typeCodes.TryGetValue (type, out int code))
					typeCodes [type] = code = typeCodes.Count + 1;
				id = 0x7f000000 | (code << 16) | names.Keys.Count (k => (k >> 16 & 0xff) == code);
				ids [key] = id;
				names [id] = (type, name);
				return id;
			}
		}

		internal static string NameOf (int id)
		{
			lock (gate)
				return names.TryGetValue (id, out var n) ? n.Name : null;
		}

		internal static string TypeOf (int id)
		{
			lock (gate)
				return names.TryGetValue (id, out var n) ? n.Type : null;
		}

		/// <summary>The full path of the layout file of a layout id, or null.</summary>
		internal static string LayoutFile (int id) => TypeOf (id) == "layout" ? FindFile ("layout", NameOf (id)) : null;

		/// <summary>The text of a string id (values/*.xml), or null.</summary>
		internal static string StringValue (int id)
		{
			lock (gate)
				return TypeOf (id) == "string" && Values ().TryGetValue ("string/" + NameOf (id), out var v) ? v : null;
		}

		static bool Exists (string type, string name) => Values ().ContainsKey (type + "/" + name) || FindFile (type, name) != null;

		/// <summary>A file named name.* in a folder of the type (drawable, drawable-hdpi, layout, raw ...), any case.</summary>
		static string FindFile (string type, string name)
		{
			if (name == null || !Directory.Exists (ResourcesDir))
				return null;
			return Directory.EnumerateDirectories (ResourcesDir)
				.Where (d => { string f = Path.GetFileName (d); return f == type || f.StartsWith (type + "-"); })
				.OrderBy (d => d.Length)
				.SelectMany (Directory.EnumerateFiles)
				.FirstOrDefault (f => string.Equals (Path.GetFileName (f).Split ('.') [0], name, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>The resources declared in values/*.xml, as "type/name" to text.</summary>
		static Dictionary<string, string> Values ()
		{
			if (values != null)
				return values;
			values = new Dictionary<string, string> (StringComparer.OrdinalIgnoreCase);
			string folder = Path.Combine (ResourcesDir, "values");
			if (!Directory.Exists (folder))
				return values;
			foreach (var file in Directory.EnumerateFiles (folder, "*.xml"))
				foreach (var e in XDocument.Load (file).Root.Elements ()) {
					string name = (string) e.Attribute ("name");
					if (name == null)
						continue;
					string type = e.Name.LocalName switch {
						"item" => (string) e.Attribute ("type"),
						"string-array" or "integer-array" => "array",
						var t => t,
					};
					values [type + "/" + name.Replace ('.', '_')] = e.Value.Replace ("\\'", "'").Replace ("\\\"", "\"").Replace ("\\n", "\n");
				}
			return values;
		}
	}
}
