// MINIMAL-DECL: owned by app
// Stand-in for Android's android.content.ContentValues (declaration needed by the contacts and call log providers).
using System.Collections.Generic;

namespace Android.Content
{
	public partial class ContentValues : Java.Lang.Object, Android.OS.IParcelable
	{
		public void Put (string key, long value) { }
		public ICollection<string> KeySet () => new List<string> ();
		public string GetAsString (string key) => null;
		public byte[] GetAsByteArray (string key) => null;
	}
}
