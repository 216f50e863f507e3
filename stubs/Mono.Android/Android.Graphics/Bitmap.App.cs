// Stand-in for Android's android.graphics.Bitmap as the app area names it (notification large icon).
// MINIMAL-DECL: owned by views (this whole file)
using Android.Runtime;

namespace Android.Graphics
{
	[Register ("android/graphics/Bitmap", DoNotGenerateAcw = true)]
	public sealed partial class Bitmap : Java.Lang.Object
	{
	}
}
