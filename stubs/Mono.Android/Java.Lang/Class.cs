// Stand-in for java.lang.Class: a class as reflection sees it; members that exist only on the Java side (private
// framework fields and methods) are placeholders that read an empty object and do nothing.
using System;
using System.Reflection;
using Android.Runtime;

namespace Java.Lang
{
	[Register ("java/lang/Class", DoNotGenerateAcw = true)]
	public sealed partial class Class : Object
	{
		internal const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		internal readonly Type Type;

		internal Class (Type type) { Type = type; }

		public static Class FromType (Type type) => new Class (type);

		public Reflect.Field GetDeclaredField (string name) => new Reflect.Field (Type.GetField (name, All));

		public Reflect.Method GetDeclaredMethod (string name, params Class[] parameterTypes) => new Reflect.Method (Type.GetMethod (name, All));
	}
}
