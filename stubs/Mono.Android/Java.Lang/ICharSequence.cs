// Stand-in for java.lang.CharSequence: text as Java passes it.
using Android.Runtime;

namespace Java.Lang
{
	[Register ("java/lang/CharSequence", "", "")]
	public partial interface ICharSequence : IJavaObject
	{
	}
}
