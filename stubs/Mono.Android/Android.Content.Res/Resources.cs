// Stand-in for Android's android.content.res.Resources and Configuration: the app's resources by id (ResourceTable);
// drawables are blank placeholders.
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Content.Res
{
	[Register ("android/content/res/Resources", DoNotGenerateAcw = true)]
	public partial class Resources : Java.Lang.Object
	{
		internal static readonly Resources Instance = new Resources ();

		Resources () { }

		public DisplayMetrics DisplayMetrics => DisplayMetrics.Screen;

		public int GetIdentifier (string name, string defType, string defPackage) => ResourceTable.Id (defType, name);

		public string GetString (int id) => id == Android.Resource.String.SearchGo ? "Go" : ResourceTable.StringValue (id) ?? throw new NotFoundException ("String resource ID #0x" + id.ToString ("x"));

		/// <summary>A blank bitmap drawable for any known drawable id.</summary>
		public Drawable GetDrawable (int id)
		{
			if (ResourceTable.TypeOf (id) == null)
				throw new NotFoundException ("Resource ID #0x" + id.ToString ("x"));
			return new BitmapDrawable (this, BitmapFactory.DecodeResource (this, id));
		}

		[Register ("android/content/res/Resources$NotFoundException", DoNotGenerateAcw = true)]
		public partial class NotFoundException : Android.Util.AndroidException
		{
			public NotFoundException (string message) : base (message) { }
		}
	}

	[Register ("android/content/res/Configuration", DoNotGenerateAcw = true)]
	public sealed partial class Configuration : Java.Lang.Object, IParcelable
	{
	}
}
