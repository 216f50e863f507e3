// Stand-in for Android's android.content.IntentFilter: the actions a registered receiver listens for.
using System.Collections.Generic;
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
	[Register ("android/content/IntentFilter", DoNotGenerateAcw = true)]
	public partial class IntentFilter : Java.Lang.Object, IParcelable
	{
		internal readonly List<string> Actions = new List<string> ();

		public IntentFilter (string action) { Actions.Add (action); }

		internal bool Matches (Intent intent) => intent.Action != null && Actions.Contains (intent.Action);
	}
}
