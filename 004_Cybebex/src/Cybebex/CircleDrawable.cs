using System;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Cybebex
{
    /// <summary>
    /// A picture drawn as a circle filling the smaller side of the bounds (user avatars).
    /// </summary>
    public class CircleDrawable : Drawable
    {
        readonly Bitmap bitmap;
        readonly Paint paint = new Paint();

        public CircleDrawable(Bitmap bitmap)
        {
            this.bitmap = bitmap;
            paint.AntiAlias = true;
            paint.SetShader(new BitmapShader(bitmap, Shader.TileMode.Clamp, Shader.TileMode.Clamp));
        }

        public override void Draw(Canvas canvas)
        {
            Rect b = Bounds;
            canvas.DrawCircle(b.ExactCenterX(), b.ExactCenterY(), Math.Min(b.Right - b.Left, b.Bottom - b.Top) / 2f, paint);
        }

        public override int IntrinsicWidth
        {
            get { return bitmap.Width; }
        }

        public override int IntrinsicHeight
        {
            get { return bitmap.Height; }
        }

        public override int Opacity
        {
            get { return (int)Format.Translucent; }
        }

        public override void SetAlpha(int alpha)
        {
            paint.Alpha = alpha;
        }

        public override void SetColorFilter(ColorFilter colorFilter)
        {
            paint.SetColorFilter(colorFilter);
        }
    }
}
