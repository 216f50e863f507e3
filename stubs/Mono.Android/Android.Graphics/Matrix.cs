// Stand-in for Android's android.graphics.Matrix: transformations are accepted; nothing is transformed.
using Android.Runtime;

namespace Android.Graphics
{
	[Register ("android/graphics/Matrix", DoNotGenerateAcw = true)]
	public partial class Matrix : Java.Lang.Object
	{
		public Matrix () { }

		public bool PreRotate (float degrees) => true;
		public void SetScale (float sx, float sy) { }
		public void SetScale (float sx, float sy, float px, float py) { }
	}
}
