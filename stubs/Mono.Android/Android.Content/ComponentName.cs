// Stand-in for Android's android.content.ComponentName: names an app component (activity, service, receiver) by class.
using System;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
	[Register ("android/content/ComponentName", DoNotGenerateAcw = true)]
	public sealed partial class ComponentName : Java.Lang.Object, IParcelable
	{
		public ComponentName (Context pkg, string cls)
		{
			PackageName = AppManifest.PackageName;
			ClassName = cls;
			Type = DeviceHost.AppTypes ().FirstOrDefault (t => JavaName (t) == cls || t.FullName == cls);
		}

		public ComponentName (Context pkg, Java.Lang.Class cls) : this (pkg, cls.Type) { }

		internal ComponentName (Context pkg, Type type)
		{
			PackageName = AppManifest.PackageName;
			Type = type;
			ClassName = JavaName (type);
		}

		/// <summary>The managed class of the component, or null when the app has none of that name.</summary>
		internal Type Type { get; }

		public string PackageName { get; }

		public string ClassName { get; }

		public string ShortClassName => ClassName.StartsWith (PackageName + ".") ? ClassName.Substring (PackageName.Length) : ClassName;

		/// <summary>The Java name of a component class: the Name of its attribute, else namespace (lower case) and class.</summary>
		internal static string JavaName (Type type)
		{
			string name = type.GetCustomAttribute<ActivityAttribute> ()?.Name ?? type.GetCustomAttribute<ServiceAttribute> ()?.Name
				?? type.GetCustomAttribute<BroadcastReceiverAttribute> ()?.Name;
			return name ?? (type.Namespace?.ToLowerInvariant () + "." + type.Name).TrimStart ('.');
		}
	}
}
