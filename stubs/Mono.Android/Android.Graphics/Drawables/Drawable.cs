// Stand-in for Android's drawables (Drawable, BitmapDrawable, ColorDrawable, ShapeDrawable): blank placeholders that keep bounds, colour or bitmap.
using System;
using Android.Content.Res;
using Android.Graphics.Drawables.Shapes;
using Android.Runtime;

namespace Android.Graphics.Drawables
{
	[Register ("android/graphics/drawable/Drawable", DoNotGenerateAcw = true)]
	public abstract partial class Drawable : Java.Lang.Object
	{
		protected Drawable () { }

		protected Drawable (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public Rect Bounds { get; set; } = new Rect ();
		public virtual int IntrinsicWidth => -1;
		public virtual int IntrinsicHeight => -1;

		public Rect CopyBounds () => new Rect (Bounds.Left, Bounds.Top, Bounds.Right, Bounds.Bottom);
		public void SetBounds (int left, int top, int right, int bottom) => Bounds = new Rect (left, top, right, bottom);
		public virtual void Draw (Canvas canvas) { }
		public virtual int Opacity => (int) Format.Translucent;
		public virtual void SetAlpha (int alpha) { }
		public virtual void SetColorFilter (ColorFilter colorFilter) { }
	}

	[Register ("android/graphics/drawable/BitmapDrawable", DoNotGenerateAcw = true)]
	public partial class BitmapDrawable : Drawable
	{
		public BitmapDrawable (Bitmap bitmap) { Bitmap = bitmap; }
		public BitmapDrawable (Resources res, Bitmap bitmap) : this (bitmap) { }

		public Bitmap Bitmap { get; }
		public override int IntrinsicWidth => Bitmap?.Width ?? -1;
		public override int IntrinsicHeight => Bitmap?.Height ?? -1;
	}

	[Register ("android/graphics/drawable/ColorDrawable", DoNotGenerateAcw = true)]
	public partial class ColorDrawable : Drawable
	{
		public ColorDrawable (Color color) { Color = color; }

		public Color Color { get; set; }
	}

	[Register ("android/graphics/drawable/ShapeDrawable", DoNotGenerateAcw = true)]
	public partial class ShapeDrawable : Drawable
	{
		public ShapeDrawable (Shape s) { }

		public Paint Paint { get; } = new Paint ();
	}
}
