// Stand-in for Mono.Android's JNIEnv, JNINativeWrapper, JavaList and JavaDictionary: no JVM. A handle names an entry in a
// managed table ("the Java side"): its Java class, the managed peer bound to it, and a string, array or list
// value. A call on a handle whose peer is a managed implementation (a class with a generated Java wrapper)
// reaches that implementation through the connector of the member's [Register]; a call into a Java class
// that is not here answers the default value.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Android.Runtime
{
	public static class JNIEnv
	{
		sealed class Entry
		{
			public string ClassName;
			public object Peer;
			public object Value;
			public readonly Dictionary<IntPtr, object> Fields = new Dictionary<IntPtr, object> ();
		}

		sealed class MemberId
		{
			public string Name, Signature;
		}

		static readonly object gate = new object ();
		static readonly Dictionary<IntPtr, Entry> entries = new Dictionary<IntPtr, Entry> ();
		static readonly Dictionary<string, IntPtr> classes = new Dictionary<string, IntPtr> ();
		static readonly Dictionary<IntPtr, MemberId> members = new Dictionary<IntPtr, MemberId> ();
		static readonly Dictionary<string, IntPtr> memberIds = new Dictionary<string, IntPtr> ();
		static long next;

		static IntPtr NewEntry (string className, object value = null)
		{
			lock (gate) {
				var h = new IntPtr (++next);
				entries [h] = new Entry { ClassName = className, Value = value };
				return h;
			}
		}

		static Entry Get (IntPtr handle)
		{
			lock (gate)
				return handle != IntPtr.Zero && entries.TryGetValue (handle, out var e) ? e : null;
		}

		internal static string JavaName (Type type)
		{
			for (var t = type; t != null; t = t.BaseType)
				if (t.GetCustomAttribute<RegisterAttribute> (false) is RegisterAttribute r && r.Signature == null)
					return r.Name;
			return "java/lang/Object";
		}

		/// <summary>Binds a managed peer to its handle (Java.Lang.Object.SetHandle).</summary>
		internal static void Bind (IntPtr handle, object peer)
		{
			var e = Get (handle);
			if (e != null && e.Peer == null)
				e.Peer = peer;
		}

		/// <summary>The managed object for a handle: the bound peer, else a new wrapper of the best matching type.</summary>
		internal static object GetManagedPeer (IntPtr handle, Type wanted)
		{
			var e = Get (handle);
			if (e == null)
				return null;
			if (e.Peer != null && wanted.IsInstanceOfType (e.Peer))
				return e.Peer;
			Type type = Java.Interop.TypeManager.GetJavaToManagedType (e.ClassName);
			if (type == null || !wanted.IsAssignableFrom (type))
				type = wanted;
			if (type.IsInterface || type.IsAbstract)
				type = InvokerOf (type) ?? type;
			var ctor = type.GetConstructor (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
				new [] { typeof (IntPtr), typeof (JniHandleOwnership) }, null);
			if (ctor == null)
				throw new InvalidCastException ($"No wrapper of type '{wanted}' for Java class '{e.ClassName}'.");
			var wrapper = ctor.Invoke (new object [] { handle, JniHandleOwnership.DoNotTransfer });
			lock (gate)
				e.Peer ??= wrapper;
			return wrapper;
		}

		static Type InvokerOf (Type type)
		{
			var r = type.GetCustomAttribute<RegisterAttribute> (false);
			string name = string.IsNullOrEmpty (r?.Connector) ? type.FullName + "Invoker" : r.Connector.Replace ('/', '+');
			return type.Assembly.GetType (name);
		}

		// classes and references

		public static IntPtr FindClass (string classname)
		{
			lock (gate) {
				if (!classes.TryGetValue (classname, out var h))
					classes [classname] = h = NewEntry ("java/lang/Class", classname);
				return h;
			}
		}

		public static IntPtr FindClass (string classname, ref IntPtr cachedJniClassHandle)
		{
			if (cachedJniClassHandle == IntPtr.Zero)
				cachedJniClassHandle = FindClass (classname);
			return cachedJniClassHandle;
		}

		public static IntPtr GetObjectClass (IntPtr jobject) => Get (jobject) is Entry e ? FindClass (e.ClassName) : IntPtr.Zero;

		public static string GetClassNameFromInstance (IntPtr jobject) => Get (jobject)?.ClassName?.Replace ('/', '.');

		public static bool IsInstanceOf (IntPtr jobject, IntPtr jclass)
		{
			var e = Get (jobject);
			if (e == null || !(Get (jclass)?.Value is string name))
				return false;
			if (e.ClassName == name || name == "java/lang/Object")
				return true;
			if (e.Peer == null)
				return false;
			var type = e.Peer.GetType ();
			return type.GetInterfaces ().Concat (Ancestors (type))
				.Any (t => t.GetCustomAttribute<RegisterAttribute> (false)?.Name == name);
		}

		static IEnumerable<Type> Ancestors (Type type)
		{
			for (var t = type; t != null; t = t.BaseType)
				yield return t;
		}

		/// <summary>References are the handles themselves in this stand-in.</summary>
		public static IntPtr NewGlobalRef (IntPtr jobject) => jobject;
		public static void DeleteGlobalRef (IntPtr jobject) { }
		public static void DeleteLocalRef (IntPtr jobject) { }

		// object creation

		public static IntPtr StartCreateInstance (Type type, string jniCtorSignature, params JValue[] args) => NewEntry (JavaName (type));
		public static IntPtr StartCreateInstance (IntPtr jclass, IntPtr constructorId, params JValue[] args) => NewEntry (Get (jclass)?.Value as string ?? "java/lang/Object");
		public static IntPtr StartCreateInstance (string jniClassName, string jniCtorSignature, params JValue[] args) => NewEntry (jniClassName);
		public static void FinishCreateInstance (IntPtr instance, string jniCtorSignature, params JValue[] args) { }
		public static void FinishCreateInstance (IntPtr instance, IntPtr jclass, IntPtr constructorId, params JValue[] args) { }

		// member ids

		static IntPtr MemberIdOf (string kind, IntPtr jclass, string name, string sig)
		{
			string key = kind + ":" + (Get (jclass)?.Value as string) + "." + name + sig;
			lock (gate) {
				if (!memberIds.TryGetValue (key, out var id)) {
					memberIds [key] = id = new IntPtr (++next);
					members [id] = new MemberId { Name = name, Signature = sig };
				}
				return id;
			}
		}

		public static IntPtr GetMethodID (IntPtr kls, string name, string signature) => MemberIdOf ("m", kls, name, signature);
		public static IntPtr GetStaticMethodID (IntPtr kls, string name, string signature) => MemberIdOf ("sm", kls, name, signature);
		public static IntPtr GetFieldID (IntPtr kls, string name, string signature) => MemberIdOf ("f", kls, name, signature);
		public static IntPtr GetStaticFieldID (IntPtr kls, string name, string signature) => MemberIdOf ("sf", kls, name, signature);

		// calls

		/// <summary>
		/// A virtual call: when the peer is a managed class that Java would reach through its generated wrapper
		/// (no DoNotGenerateAcw on the type itself), the member registered for the method runs; otherwise the
		/// Java implementation is absent and the default value comes back.
		/// </summary>
		static object Call (IntPtr jobject, IntPtr jmethod, JValue[] args)
		{
			var peer = Get (jobject)?.Peer;
			MemberId m;
			lock (gate)
				members.TryGetValue (jmethod, out m);
			if (peer == null || m == null || peer.GetType ().GetCustomAttribute<RegisterAttribute> (false)?.DoNotGenerateAcw == true)
				return null;
			Delegate handler = FindHandler (peer.GetType (), m.Name, m.Signature);
			if (handler == null)
				return null;
			var values = new object [] { IntPtr.Zero, jobject }.Concat (args.Select (a => a.Value)).ToArray ();
			return handler.DynamicInvoke (values);
		}

		static Delegate FindHandler (Type type, string name, string signature)
		{
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			foreach (var t in Ancestors (type).Concat (type.GetInterfaces ())) {
				foreach (var member in t.GetMembers (all)) {
					var accessors = member is PropertyInfo p ? new MemberInfo [] { p, p.GetMethod, p.SetMethod } : new [] { member };
					foreach (var a in accessors) {
						var r = a?.GetCustomAttribute<RegisterAttribute> (false);
						if (r == null || r.Name != name || r.Signature != signature || string.IsNullOrEmpty (r.Connector))
							continue;
						string[] parts = r.Connector.Split (':');
						Type owner = parts.Length > 1 ? Type.GetType (parts [1].Replace ('/', '+')) ?? t : t;
						var getter = owner.GetMethod (parts [0], BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
						if (getter != null)
							return (Delegate) getter.Invoke (null, null);
					}
				}
			}
			return null;
		}

		static T Result<T> (object value) => value is T t ? t : default (T);

		public static void CallVoidMethod (IntPtr jobject, IntPtr jmethod, params JValue[] args) => Call (jobject, jmethod, args);
		public static bool CallBooleanMethod (IntPtr jobject, IntPtr jmethod, params JValue[] args) => Result<bool> (Call (jobject, jmethod, args));
		public static int CallIntMethod (IntPtr jobject, IntPtr jmethod, params JValue[] args) => Result<int> (Call (jobject, jmethod, args));
		public static float CallFloatMethod (IntPtr jobject, IntPtr jmethod, params JValue[] args) => Result<float> (Call (jobject, jmethod, args));
		public static IntPtr CallObjectMethod (IntPtr jobject, IntPtr jmethod, params JValue[] args) => Result<IntPtr> (Call (jobject, jmethod, args));
		public static IntPtr CallStaticObjectMethod (IntPtr jclass, IntPtr jmethod, params JValue[] args) => IntPtr.Zero;

		/// <summary>A non-virtual call reaches the Java base implementation, which this stand-in does not hold.</summary>
		public static void CallNonvirtualVoidMethod (IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] args) { }
		public static bool CallNonvirtualBooleanMethod (IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] args) => false;
		public static int CallNonvirtualIntMethod (IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] args) => 0;
		public static float CallNonvirtualFloatMethod (IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] args) => 0;
		public static IntPtr CallNonvirtualObjectMethod (IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] args) => IntPtr.Zero;

		// fields: kept per object (static fields per class handle)

		static T Field<T> (IntPtr jobject, IntPtr jfieldID)
		{
			var e = Get (jobject);
			lock (gate)
				return e != null && e.Fields.TryGetValue (jfieldID, out var v) && v is T t ? t : default (T);
		}

		static void SetFieldValue (IntPtr jobject, IntPtr jfieldID, object value)
		{
			var e = Get (jobject);
			if (e != null)
				lock (gate)
					e.Fields [jfieldID] = value;
		}

		public static int GetIntField (IntPtr jobject, IntPtr jfieldID) => Field<int> (jobject, jfieldID);
		public static IntPtr GetObjectField (IntPtr jobject, IntPtr jfieldID) => Field<IntPtr> (jobject, jfieldID);
		public static IntPtr GetStaticObjectField (IntPtr jclass, IntPtr jfieldID) => Field<IntPtr> (jclass, jfieldID);
		public static void SetField (IntPtr jobject, IntPtr jfieldID, int value) => SetFieldValue (jobject, jfieldID, value);
		public static void SetField (IntPtr jobject, IntPtr jfieldID, IntPtr value) => SetFieldValue (jobject, jfieldID, value);

		// strings, arrays and conversions

		public static IntPtr NewString (string text) => text == null ? IntPtr.Zero : NewEntry ("java/lang/String", text);

		public static string GetString (IntPtr value, JniHandleOwnership transfer) => Get (value)?.Value as string;

		public static IntPtr NewArray (byte[] array) => array == null ? IntPtr.Zero : NewEntry ("[B", array.Clone ());

		public static IntPtr NewArray (string[] array) => array == null ? IntPtr.Zero : NewEntry ("[Ljava/lang/String;", array.Clone ());

		public static Array GetArray (IntPtr array_ptr, JniHandleOwnership transfer, Type element_type)
		{
			var e = Get (array_ptr);
			if (e?.Value is Array a)
				return (Array) a.Clone ();
			if (e?.Value is System.Collections.IList list) {
				var copy = Array.CreateInstance (element_type, list.Count);
				list.CopyTo (copy, 0);
				return copy;
			}
			return null;
		}

		public static void CopyArray (byte[] src, IntPtr dest)
		{
			if (Get (dest)?.Value is byte[] target)
				Array.Copy (src, target, Math.Min (src.Length, target.Length));
		}

		public static IntPtr ToLocalJniHandle (IJavaObject value) => value == null ? IntPtr.Zero : value.Handle;

		internal static IntPtr NewList (string className, object list) => list == null ? IntPtr.Zero : NewEntry (className, list);

		internal static object ValueOf (IntPtr handle) => Get (handle)?.Value;
	}

	public static class JNINativeWrapper
	{
		/// <summary>Java's exception marshalling is not needed without a JVM: the delegate is used as it is.</summary>
		public static Delegate CreateDelegate (Delegate dlg) => dlg;
	}

	public class JavaList<T> : List<T>
	{
		public static IList<T> FromJniHandle (IntPtr handle, JniHandleOwnership transfer) => JNIEnv.ValueOf (handle) as IList<T>;

		public static IntPtr ToLocalJniHandle (IList<T> items) => JNIEnv.NewList ("java/util/ArrayList", items);
	}

	public class JavaDictionary<K, V> : Dictionary<K, V>
	{
		public static IDictionary<K, V> FromJniHandle (IntPtr handle, JniHandleOwnership transfer) => JNIEnv.ValueOf (handle) as IDictionary<K, V>;
	}
}
