// Stand-in for java.util.Locale: the code only names the type (a using alias).
using Android.Runtime;

namespace Java.Util
{
	[Register ("java/util/Locale", DoNotGenerateAcw = true)]
	public sealed partial class Locale : Java.Lang.Object
	{
	}
}
