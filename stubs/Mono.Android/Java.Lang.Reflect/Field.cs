// Stand-in for java.lang.reflect.Field and Method: a managed field or method, or a placeholder for one that exists only
// on the Java side (reads an empty object, does nothing).
using System.Reflection;
using Android.Runtime;

namespace Java.Lang.Reflect
{
	[Register ("java/lang/reflect/Field", DoNotGenerateAcw = true)]
	public sealed partial class Field : Object
	{
		readonly FieldInfo field;

		internal Field (FieldInfo field) { this.field = field; }

		public bool Accessible { get; set; }

		public Object Get (Object obj) => field == null ? new Object () : field.GetValue (obj) as Object;

		public void SetBoolean (Object obj, bool value) => field?.SetValue (obj, value);
	}

	[Register ("java/lang/reflect/Method", DoNotGenerateAcw = true)]
	public sealed partial class Method : Object
	{
		readonly MethodInfo method;

		internal Method (MethodInfo method) { this.method = method; }

		public Object Invoke (Object receiver, params Object[] args) => method?.Invoke (receiver, args) as Object;
	}
}
