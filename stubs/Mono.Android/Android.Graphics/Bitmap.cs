// Stand-in for Android's android.graphics.Bitmap: the type the Mapbox binding passes around (marker icons).
using Android.Runtime;

namespace Android.Graphics
{
	[Register ("android/graphics/Bitmap", DoNotGenerateAcw = true)]
	public sealed partial class Bitmap : Java.Lang.Object
	{
	}
}
