// Stand-in for Android's android.os.Bundle: a map of keys to values (intent extras, saved state, arguments).
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.OS
{
	[Register ("android/os/Bundle", DoNotGenerateAcw = true)]
	public sealed partial class Bundle : Java.Lang.Object, IParcelable
	{
		readonly Dictionary<string, object> map = new Dictionary<string, object> ();

		public Bundle () { }

		public Bundle (Bundle b) { map = new Dictionary<string, object> (b.map); }

		internal Bundle Set (string key, object value)
		{
			map [key] = value;
			return this;
		}

		internal object Get (string key) => key != null && map.TryGetValue (key, out var v) ? v : null;

		public ICollection<string> KeySet () => new List<string> (map.Keys);

		public bool ContainsKey (string key) => key != null && map.ContainsKey (key);

		public void PutString (string key, string value) => Set (key, value);

		public void PutInt (string key, int value) => Set (key, value);

		public string GetString (string key) => Get (key) as string;

		public int GetInt (string key) => Get (key) is int i ? i : 0;

		public Bundle GetBundle (string key) => Get (key) as Bundle;
	}
}
