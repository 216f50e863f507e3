// Stand-in for Android's android.graphics.drawable.shapes.Shape, RectShape and OvalShape: shapes with nothing to draw.
using Android.Runtime;

namespace Android.Graphics.Drawables.Shapes
{
	[Register ("android/graphics/drawable/shapes/Shape", DoNotGenerateAcw = true)]
	public abstract partial class Shape : Java.Lang.Object
	{
	}

	[Register ("android/graphics/drawable/shapes/RectShape", DoNotGenerateAcw = true)]
	public partial class RectShape : Shape
	{
	}

	[Register ("android/graphics/drawable/shapes/OvalShape", DoNotGenerateAcw = true)]
	public partial class OvalShape : RectShape
	{
	}
}
