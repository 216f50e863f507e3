// Stand-in for Android's android.content.ClipboardManager and ClipData: the device's clipboard.
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
	[Register ("android/content/ClipboardManager", DoNotGenerateAcw = true)]
	public partial class ClipboardManager : Java.Lang.Object
	{
		ClipboardManager () { }

		ClipData clip;

		/// <summary>The text copied last and how many copies were made: the device shows a copy once, as Android's copy preview does.</summary>
		internal static string Copied;
		internal static int Copies;

		public ClipData PrimaryClip {
			get => clip;
			set { clip = value; Copied = value?.Text; Copies++; }
		}
	}

	[Register ("android/content/ClipData", DoNotGenerateAcw = true)]
	public partial class ClipData : Java.Lang.Object, IParcelable
	{
		internal string Text;

		ClipData () { }

		public static ClipData NewPlainText (string label, string text) => new ClipData { Text = text };
	}
}
