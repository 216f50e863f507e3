// Stand-in for Android's android.widget.Toast: shown toasts are kept for the host to show.
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;

namespace Android.Widget
{
	public enum ToastLength { Short = 0, Long = 1 }

	[Register ("android/widget/Toast", DoNotGenerateAcw = true)]
	public partial class Toast : Java.Lang.Object
	{
		/// <summary>The texts of the toasts shown so far, oldest first (the host reads and clears it).</summary>
		internal static readonly List<string> Shown = new List<string> ();

		string text;

		Toast (string text) { this.text = text; }

		public static Toast MakeText (Context context, string text, ToastLength duration) => new Toast (text);

		public static Toast MakeText (Context context, int resId, ToastLength duration) => new Toast (ResourceTable.StringValue (resId));

		public void Show ()
		{
			lock (Shown)
				Shown.Add (text);
		}
	}
}
