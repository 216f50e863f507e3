// Stand-in for Mono.Android's Java.Interop.TypeManager and EventHelper.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Java.Interop
{
	public static class TypeManager
	{
		static readonly List<(string Package, Converter<string, Type> Lookup)> packages = new List<(string, Converter<string, Type>)> ();
		static bool registered;

		public static void RegisterPackages (string[] packages, Converter<string, Type>[] lookups)
		{
			lock (TypeManager.packages)
				for (int i = 0; i < packages.Length; i++)
					TypeManager.packages.Add ((packages [i], lookups [i]));
		}

		/// <summary>Each mapping is "java/Class:Managed.Type"; nested managed types are written with '/'.</summary>
		public static string LookupTypeMapping (string[] mappings, string javaType)
		{
			string prefix = javaType + ":";
			string found = mappings.FirstOrDefault (m => m.StartsWith (prefix, StringComparison.Ordinal));
			return found?.Substring (prefix.Length).Replace ('/', '+');
		}

		/// <summary>The managed type bound to a Java class: by [Register] in the loaded assemblies, then by the registered packages.</summary>
		internal static Type GetJavaToManagedType (string javaClass)
		{
			lock (packages) {
				if (!registered) {
					registered = true;
					foreach (var asm in AppDomain.CurrentDomain.GetAssemblies ())
						asm.GetType ("Java.Interop.__TypeRegistrations")?.GetMethod ("RegisterPackages",
							System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)?.Invoke (null, null);
				}
				int slash = javaClass.LastIndexOf ('/');
				string package = slash < 0 ? "" : javaClass.Substring (0, slash);
				foreach (var p in packages)
					if (p.Package == package && p.Lookup (javaClass) is Type t)
						return t;
			}
			return null;
		}
	}

	public static class EventHelper
	{
		public static void AddEventHandler<TInterface, TImplementor> (ref WeakReference implementor, Func<TImplementor> creator,
			Action<TInterface> setListener, Action<TImplementor> add)
			where TImplementor : Java.Lang.Object, TInterface
		{
			TImplementor impl = null;
			if (implementor == null || !(implementor.Target is TImplementor existing)) {
				impl = creator ();
				implementor = new WeakReference (impl, true);
				setListener (impl);
			} else
				impl = existing;
			add (impl);
		}

		public static void RemoveEventHandler<TInterface, TImplementor> (ref WeakReference implementor, Func<TImplementor, bool> empty,
			Action<TInterface> unsetListener, Action<TImplementor> remove)
			where TImplementor : Java.Lang.Object, TInterface
		{
			if (implementor?.Target is TImplementor impl) {
				remove (impl);
				if (empty (impl)) {
					unsetListener (default (TInterface));
					implementor = null;
				}
			}
		}
	}
}
