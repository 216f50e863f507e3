// Stand-in for the Mapbox SDK's Icon and IconFactory: marker icons, drawn by nobody.
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;

namespace Mapbox.Annotations
{
	[Register ("com/mapbox/mapboxsdk/annotations/Icon", DoNotGenerateAcw = true)]
	public sealed class Icon : Java.Lang.Object
	{
		internal Icon (Bitmap bitmap)
		{
			Bitmap = bitmap;
		}

		public Bitmap Bitmap { get; }
	}

	[Register ("com/mapbox/mapboxsdk/annotations/IconFactory", DoNotGenerateAcw = true)]
	public sealed class IconFactory : Java.Lang.Object
	{
		static IconFactory instance;

		IconFactory ()
		{
		}

		public static IconFactory GetInstance (Context context) => instance ??= new IconFactory ();

		public Icon FromBitmap (Bitmap image) => new Icon (image);

		/// <summary>Drawables and resources are blank placeholders here, so their icons hold no bitmap.</summary>
		public Icon FromDrawable (Drawable drawable) => new Icon (null);

		public Icon FromResource (int resourceId) => new Icon (null);
	}
}
