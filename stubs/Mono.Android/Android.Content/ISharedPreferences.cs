// Stand-in for Android's android.content.SharedPreferences (+Editor): key/value settings kept in
// <storage>/shared_prefs/<name>.xml as Android writes them.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Runtime;

namespace Android.Content
{
	[Register ("android/content/SharedPreferences", "", "Android.Content.ISharedPreferencesInvoker")]
	public partial interface ISharedPreferences : IJavaObject
	{
		ISharedPreferencesEditor Edit ();

		string GetString (string key, string defValue);
	}

	[Register ("android/content/SharedPreferences$Editor", "", "Android.Content.ISharedPreferencesEditorInvoker")]
	public partial interface ISharedPreferencesEditor : IJavaObject
	{
		ISharedPreferencesEditor PutString (string key, string value);

		bool Commit ();
	}

	sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
	{
		static readonly Dictionary<string, SharedPreferences> all = new Dictionary<string, SharedPreferences> ();
		readonly string file;
		readonly Dictionary<string, string> map;

		SharedPreferences (string file)
		{
			this.file = file;
			map = File.Exists (file) ? XDocument.Load (file).Root.Elements ("string").ToDictionary (e => (string) e.Attribute ("name"), e => e.Value) :
				new Dictionary<string, string> ();
		}

		internal static SharedPreferences Get (string name)
		{
			string file = Path.Combine (Application.StorageDir, "shared_prefs", name + ".xml");
			lock (all) {
				if (!all.TryGetValue (file, out var p))
					all [file] = p = new SharedPreferences (file);
				return p;
			}
		}

		public string GetString (string key, string defValue)
		{
			lock (map)
				return map.TryGetValue (key, out var v) ? v : defValue;
		}

		public ISharedPreferencesEditor Edit () => new Editor (this);

		sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
		{
			readonly SharedPreferences prefs;
			readonly Dictionary<string, string> changes = new Dictionary<string, string> ();

			public Editor (SharedPreferences prefs) { this.prefs = prefs; }

			public ISharedPreferencesEditor PutString (string key, string value)
			{
				changes [key] = value;
				return this;
			}

			public bool Commit ()
			{
				lock (prefs.map) {
					foreach (var c in changes)
						prefs.map [c.Key] = c.Value;
					Directory.CreateDirectory (Path.GetDirectoryName (prefs.file));
					new XDocument (new XElement ("map", prefs.map.Where (m => m.Value != null)
						.Select (m => new XElement ("string", new XAttribute ("name", m.Key), m.Value)))).Save (prefs.file);
				}
				return true;
			}
		}
	}
}
