// Stand-in for Mono.Android's Java.Lang.Object: the members the app uses (Class, JavaCast, toString, boxing conversions).
namespace Java.Lang
{
	public partial class Object
	{
		public Class Class => new Class (GetType ());

		/// <summary>The object as the wanted Java type: itself when it is one, otherwise a wrapper for its handle.</summary>
		public TResult JavaCast<TResult> () where TResult : class, Android.Runtime.IJavaObject =>
			this as TResult ?? GetObject<TResult> (Handle, Android.Runtime.JniHandleOwnership.DoNotTransfer);

		public override string ToString () => Android.Runtime.JNIEnv.ValueOf (Handle) as string ?? GetType ().FullName + "@" + Handle.ToString ("x");

		public static implicit operator Object (string value) => value == null ? null : new String (value);

		public static implicit operator Object (int value) => new Integer (value);

		public static implicit operator Object (bool value) => new Boolean (value);

		public static explicit operator int (Object value) => value is Integer i ? i.IntValue () : throw new System.InvalidCastException ();

		public static explicit operator string (Object value) => value?.ToString ();
	}
}
