// Stand-in for Android's android.os.Messenger: the code only names the type.
using Android.Runtime;

namespace Android.OS
{
	[Register ("android/os/Messenger", DoNotGenerateAcw = true)]
	public sealed partial class Messenger : Java.Lang.Object, IParcelable
	{
	}
}
