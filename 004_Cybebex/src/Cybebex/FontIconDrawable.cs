using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Cybebex
{
    /// <summary>
    /// One glyph of a symbol font as a map marker icon, 32 dp square.
    /// </summary>
    public class FontIconDrawable : Drawable
    {
        readonly string glyph;
        readonly Paint paint = new Paint();
        readonly int size;

        public FontIconDrawable(Context context, string glyph, Typeface typeface)
        {
            this.glyph = glyph;
            size = LayoutHelper.FromDp(context, 32);
            paint.AntiAlias = true;
            paint.Color = Color.Black;
            paint.SetTypeface(typeface);
            paint.TextSize = size;
            paint.TextAlign = Paint.Align.Center;
        }

        public override void Draw(Canvas canvas)
        {
            Rect b = Bounds;
            canvas.DrawText(glyph, b.ExactCenterX(), b.Bottom - size / 8f, paint);
        }

        public override int IntrinsicWidth
        {
            get { return size; }
        }

        public override int IntrinsicHeight
        {
            get { return size; }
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
