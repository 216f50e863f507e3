// Stand-in for java.lang.System: the system properties the code reads.
using Android.Runtime;

namespace Java.Lang
{
	[Register ("java/lang/System", DoNotGenerateAcw = true)]
	public sealed partial class JavaSystem : Object
	{
		public static string GetProperty (string key) => key switch {
			"os.name" => "Linux",
			_ => null,
		};
	}
}
