// Stand-in for Android's android.graphics.Canvas: drawing calls are accepted and draw nothing.
using Android.Runtime;

namespace Android.Graphics
{
	[Register ("android/graphics/Canvas", DoNotGenerateAcw = true)]
	public partial class Canvas : Java.Lang.Object
	{
		public Canvas (Bitmap bitmap) { }

		public void DrawARGB (int a, int r, int g, int b) { }
		public void DrawBitmap (Bitmap bitmap, Matrix matrix, Paint paint) { }
		public void DrawBitmap (Bitmap bitmap, Rect src, Rect dst, Paint paint) { }
		public void DrawCircle (float cx, float cy, float radius, Paint paint) { }
		public void DrawText (string text, float x, float y, Paint paint) { }
	}
}
