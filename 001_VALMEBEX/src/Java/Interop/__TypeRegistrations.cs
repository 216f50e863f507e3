/*
 * Registers no Java package mappings with TypeManager; Lookup resolves a Java type name through a
 * mapping array, returning null when unmapped.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Interop {
	internal class __TypeRegistrations {

		public static void RegisterPackages ()
		{
			TypeManager.RegisterPackages (new string[]{
			}, new Converter<string, Type>[]{
			});
		}

		static Type Lookup (string[] mappings, string javaType)
		{
			string r = TypeManager.LookupTypeMapping (mappings, javaType);
			return r == null ? null : Type.GetType (r);
		}
	}
}
