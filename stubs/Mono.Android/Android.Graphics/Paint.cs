// Stand-in for Android's android.graphics.Paint: keeps the drawing settings; text is measured at a fixed width per character.
using System;
using Android.Runtime;

namespace Android.Graphics
{
	[Register ("android/graphics/Paint", DoNotGenerateAcw = true)]
	public partial class Paint : Java.Lang.Object
	{
		public Paint () { }

		public Color Color { get; set; } = Color.Black;
		public bool AntiAlias { get; set; }
		public bool Dither { get; set; }
		public bool FilterBitmap { get; set; }
		public float StrokeWidth { get; set; }
		public float TextSize { get; set; } = 12;
		public int Alpha { get; set; } = 255;
		public Align TextAlign { get; set; } = Align.Left;

		public float MeasureText (string text) => (text?.Length ?? 0) * TextSize * 0.5f;

		public void Set (Paint src)
		{
			Color = src.Color; AntiAlias = src.AntiAlias; Dither = src.Dither; FilterBitmap = src.FilterBitmap;
			StrokeWidth = src.StrokeWidth; TextSize = src.TextSize;
		}

		public void SetARGB (int a, int r, int g, int b) => Color = new Color (r, g, b, a);
		public void SetStyle (Style style) { }
		public Typeface SetTypeface (Typeface typeface) => typeface;
		public Xfermode SetXfermode (Xfermode xfermode) => xfermode;
		public Shader SetShader (Shader shader) => shader;
		public ColorFilter SetColorFilter (ColorFilter filter) => filter;

		[Register ("android/graphics/Paint$Style", DoNotGenerateAcw = true)]
		public sealed partial class Style : Java.Lang.Enum
		{
			Style () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer) { }
			public static Style Fill { get; } = new Style ();
			public static Style Stroke { get; } = new Style ();
		}

		[Register ("android/graphics/Paint$Align", DoNotGenerateAcw = true)]
		public sealed partial class Align : Java.Lang.Enum
		{
			Align () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer) { }
			public static Align Left { get; } = new Align ();
			public static Align Center { get; } = new Align ();
		}
	}
}
