using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Cybebex
{
    /// <summary>
    /// A text view (the dial pad's number display) that, when fitting is on, shrinks its text
    /// size so the whole text fits the view's width, down to a third of the original size.
    /// </summary>
    public class TextFitTextView : TextView
    {
        bool fit;
        float maxsize;

        public TextFitTextView(Context context) : base(context)
        {
            Init();
        }

        public TextFitTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        public TextFitTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        void Init()
        {
            AfterTextChanged += (sender, e) => Fit();
        }

        public void setFitTextToBox(bool fit)
        {
            this.fit = fit;
            Fit();
        }

        void Fit()
        {
            int width = Width - PaddingLeft - PaddingRight;
            if (!fit || width <= 0)
                return;
            if (maxsize == 0)
                maxsize = TextSize;
            var paint = new Paint();
            float size = maxsize;
            paint.TextSize = size;
            while (size > maxsize / 3 && paint.MeasureText(Text ?? "") > width)
                paint.TextSize = --size;
            SetTextSize(ComplexUnitType.Px, size);
        }
    }
}
