// Stand-in for Android's android.text.Html: FromHtml gives the text without its tags (line breaks kept, entities decoded).
using System.Net;
using System.Text.RegularExpressions;
using Android.Runtime;

namespace Android.Text
{
	[Register ("android/text/Html", DoNotGenerateAcw = true)]
	public partial class Html : Java.Lang.Object
	{
		public static ISpanned FromHtml (string source)
		{
			string text = Regex.Replace (source ?? "", @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
			text = Regex.Replace (text, "<[^>]*>", "");
			return new SpannableString (WebUtility.HtmlDecode (text));
		}
	}
}
