// Stand-in for Android's android.content.ClipboardManager and ClipData: the device's clipboard.
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
	[Register ("android/content/ClipboardManager", DoNotGenerateAcw = true)]
	public partial class ClipboardManager : Java.Lang.Object
	{
		ClipboardManager () { }

		public ClipData PrimaryClip { get; set; }
	}

	[Register ("android/content/ClipData", DoNotGenerateAcw = true)]
	public partial class ClipData : Java.Lang.Object, IParcelable
	{
		internal string Text;

		ClipData () { }

		public static ClipData NewPlainText (string label, string text) => new ClipData { Text = text };
	}
}
