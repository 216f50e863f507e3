// Stand-in for Android's android.graphics.ColorFilter: kept by the paint, draws nothing.
using Android.Runtime;

namespace Android.Graphics
{
	[Register ("android/graphics/ColorFilter", DoNotGenerateAcw = true)]
	public partial class ColorFilter : Java.Lang.Object
	{
	}
}
