// Stand-in for Android's android.view.LayoutInflater: builds the view tree from the app's layout XML (Resources/layout/<name>.xml).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Widget;

namespace Android.Views
{
	[Register ("android/view/InflateException", DoNotGenerateAcw = true)]
	public partial class InflateException : Exception
	{
		public InflateException (string message) : base (message) { }
	}

	[Register ("android/view/LayoutInflater", DoNotGenerateAcw = true)]
	public partial class LayoutInflater : Java.Lang.Object
	{
		static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
		static readonly Dictionary<string, Type> viewTypes = new Dictionary<string, Type> ();

		protected LayoutInflater (Context context) { Context = context; }

		public Context Context { get; }

		public static LayoutInflater From (Context context) => new LayoutInflater (context);

		public static LayoutInflater FromContext (Context context) => From (context);

		public virtual LayoutInflater CloneInContext (Context newContext) => new LayoutInflater (newContext);

		public View Inflate (int resource, ViewGroup root) => Inflate (resource, root, root != null);

		public View Inflate (int resource, ViewGroup root, bool attachToRoot)
		{
			XElement top = Load (resource);
			if (top.Name.LocalName == "merge") {
				if (root == null || !attachToRoot)
					throw new InflateException ("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
				InflateChildren (top, root);
				return root;
			}
			View view = Create (top);
			if (root != null) {
				var lp = root.GenerateDefaultLayoutParams ();
				ApplySize (lp, top);
				if (attachToRoot)
					root.AddView (view, lp);
				else
					view.LayoutParameters = lp;
			}
			InflateChildren (top, view as ViewGroup);
			return attachToRoot && root != null ? root : view;
		}

		static XElement Load (int resource)
		{
			string file = ResourceTable.LayoutFile (resource);
			if (file == null)
				throw new InflateException ($"Resource ID #0x{resource:x} is not a layout of the app");
			return XDocument.Load (file).Root;
		}

		void InflateChildren (XElement element, ViewGroup parent)
		{
			if (parent == null)
				return;
			foreach (var e in element.Elements ()) {
				switch (e.Name.LocalName) {
				case "requestFocus":
					continue;
				case "include":
					Include (e, parent);
					continue;
				}
				View child = Create (e);
				var lp = parent.GenerateDefaultLayoutParams ();
				ApplySize (lp, e);
				parent.AddView (child, lp);
				InflateChildren (e, child as ViewGroup);
			}
		}

		void Include (XElement e, ViewGroup parent)
		{
			string layout = (string) e.Attribute ("layout");
			int id = ResourceTable.Id ("layout", layout?.Substring (layout.IndexOf ('/') + 1));
			XElement top = Load (id);
			if (top.Name.LocalName == "merge") {
				InflateChildren (top, parent);
				return;
			}
			View view = Create (top);
			Apply (view, e);
			var lp = parent.GenerateDefaultLayoutParams ();
			ApplySize (lp, top);
			ApplySize (lp, e);
			parent.AddView (view, lp);
			InflateChildren (top, view as ViewGroup);
		}

		View Create (XElement e)
		{
			string name = e.Name.LocalName == "view" ? (string) e.Attribute ("class") : e.Name.LocalName;
			Type type = ViewType (name) ?? throw new InflateException ($"Error inflating class {name}");
			var ctor = type.GetConstructor (new [] { typeof (Context) })
				?? type.GetConstructors ().FirstOrDefault (c => c.GetParameters ().FirstOrDefault ()?.ParameterType == typeof (Context))
				?? throw new InflateException ($"Error inflating class {name}: no constructor taking a Context");
			var args = ctor.GetParameters ().Select ((p, i) => i == 0 ? Context : p.ParameterType.IsValueType ? Activator.CreateInstance (p.ParameterType) : null).ToArray ();
			View view;
			try {
				view = (View) ctor.Invoke (args);
			} catch (TargetInvocationException ex) {
				throw new InflateException ($"Error inflating class {name}: {ex.InnerException?.Message}");
			}
			Apply (view, e);
			return view;
		}

		/// <summary>Short names are framework widgets; dotted names are looked up by .NET or Java ([Register]) name in the loaded assemblies.</summary>
		static Type ViewType (string name)
		{
			if (string.IsNullOrEmpty (name))
				return null;
			lock (viewTypes) {
				if (viewTypes.TryGetValue (name, out var known))
					return known;
				Type found = null;
				if (name.IndexOf ('.') < 0) {
					foreach (var ns in new [] { "Android.Widget.", "Android.Views.", "Android.Webkit." })
						found ??= typeof (View).Assembly.GetType (ns + name);
				} else {
					string java = name.Replace ('.', '/');
					found = AppDomain.CurrentDomain.GetAssemblies ().SelectMany (LoadableTypes)
						.Where (t => typeof (View).IsAssignableFrom (t) && !t.IsAbstract)
						.FirstOrDefault (t => string.Equals (t.FullName, name, StringComparison.OrdinalIgnoreCase)
							|| t.GetCustomAttribute<RegisterAttribute> (false)?.Name == java);
				}
				return viewTypes [name] = found;
			}
		}

		static IEnumerable<Type> LoadableTypes (Assembly a)
		{
			try {
				return a.GetTypes ();
			} catch (ReflectionTypeLoadException ex) {
				return ex.Types.Where (t => t != null);
			}
		}

		/// <summary>The android: attributes the stand-in keeps: id, text, hint, visibility, checked, enabled, src.</summary>
		static void Apply (View view, XElement e)
		{
			foreach (var a in e.Attributes ().Where (a => a.Name.Namespace == android)) {
				string v = a.Value;
				switch (a.Name.LocalName) {
				case "id":
					view.Id = IdOf (v);
					break;
				case "text":
					if (view is TextView tv)
						tv.Text = StringOf (v);
					break;
				case "hint":
					if (view is TextView hv)
						hv.Hint = StringOf (v);
					break;
				case "visibility":
					view.Visibility = v == "gone" ? ViewStates.Gone : v == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
					break;
				case "checked":
					if (view is CompoundButton cb)
						cb.Checked = v == "true";
					else if (view is CheckedTextView ct)
						ct.Checked = v == "true";
					break;
				case "enabled":
					view.Enabled = v != "false";
					break;
				case "src":
					if (view is ImageView iv && v.StartsWith ("@"))
						iv.SetImageResource (ResourceTable.Id (v.Substring (1, v.IndexOf ('/') - 1), v.Substring (v.IndexOf ('/') + 1)));
					break;
				}
			}
		}

		static void ApplySize (ViewGroup.LayoutParams lp, XElement e)
		{
			if (e.Attribute (android + "layout_width") is XAttribute w)
				lp.Width = SizeOf (w.Value);
			if (e.Attribute (android + "layout_height") is XAttribute h)
				lp.Height = SizeOf (h.Value);
		}

		static int SizeOf (string v)
		{
			if (v == "match_parent" || v == "fill_parent")
				return ViewGroup.LayoutParams.MatchParent;
			if (v == "wrap_content")
				return ViewGroup.LayoutParams.WrapContent;
			return double.TryParse (new string (v.TakeWhile (c => char.IsDigit (c) || c == '.').ToArray ()),
				System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double n) ? (int) n : 0;
		}

		/// <summary>@+id/name and @id/name are the app's ids; @android:id/name the framework's (Android.Resource.Id).</summary>
		static int IdOf (string v)
		{
			string name = v.Substring (v.IndexOf ('/') + 1);
			if (v.StartsWith ("@android:") && typeof (View).Assembly.GetType ("Android.Resource+Id")?.GetField (name)?.GetValue (null) is int framework)
				return framework;
			return ResourceTable.Id ("id", name);
		}

		static string StringOf (string v) =>
			v.StartsWith ("@string/") ? ResourceTable.StringValue (ResourceTable.Id ("string", v.Substring (8))) : v.Replace ("\\n", "\n").Replace ("\\'", "'");
	}
}
