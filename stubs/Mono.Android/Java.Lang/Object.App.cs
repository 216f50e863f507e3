// Stand-in for Mono.Android's Java.Lang.Object: the members the app uses (Class, toString, boxing conversions).
namespace Java.Lang
{
	public partial class Object
	{
		public Class Class => new Class (GetType ());

		public override string ToString () => Android.Runtime.JNIEnv.ValueOf (Handle) as string ?? GetType ().FullName + "@" + Handle.ToString ("x");

		public static implicit operator Object (string value) => value == null ? null : new String (value);

		public static implicit operator Object (int value) => new Integer (value);

		public static implicit operator Object (bool value) => new Boolean (value);
	}
}
