/*
 * Sets up an activity that applies the day or night theme, colours the action bar when there is
 * one, and inflates a layout looked up by name. It then adds a custom view to that layout that
 * draws a stroked oval. The nested view builds its ShapeDrawable once, in its constructor, and
 * redraws that same drawable on every OnDraw.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Util;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Provider;
using Android.Database;
using Stream = System.IO.Stream;
using TeltaLix;
using static TeltaLix.MobComm;
using Cybebex;

namespace AlleDor
{
    [Activity(Label = "LoneWorkerSession")]
    public class LoneWorkerSession : Activity
    {
        /// <summary>
        /// These are static, so every instance of the activity shares them, and they outlive a
        /// recreated activity for as long as the process lives.
        /// </summary>
        internal static UserStatus us = null;
        internal static int SessionHours = 0;
        internal static int SessionMinutes = 0;
        internal static int SessionCheckinMinutes = 0;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            LayoutHelper.SetContextTheme(this, "AppThemeDay", "AppThemeNight");
            if (this.ActionBar != null)
            {
                this.ActionBar.SetBackgroundDrawable(LayoutHelper.viewbackgrounddrawable);
            }

            SetContentView(CybebexRes.getResId("LoneWorkerSession", this, CybebexRes.ResourceTypes.layout));
            // FindViewById returns null when the layout has no view with this id, and the AddView
            // call below would then throw.
            LinearLayout pielayout = FindViewById<LinearLayout>(CybebexRes.getResId("mainlayout", this, CybebexRes.ResourceTypes.id));

            // The bounds are 300 wide by 400 tall in pixels, so the oval is taller than it is
            // wide; the view's own size comes from the LinearLayout.
            pielayout.AddView(
             new MyOvalShape(this,
                 new Rect(0,0,300,400)));
        }

            public class MyOvalShape : View
            {
                private readonly ShapeDrawable _shape;

                public MyOvalShape(Context context, Rect rect) : base(context)
                {
                    var paint = new Paint();
                    // Fully opaque (alpha 255), with red 200, green 255 and blue 0.
                    paint.SetARGB(255, 200, 255, 0);
                    // Stroke style draws only the outline, 4 pixels wide, and leaves the inside
                    // unfilled.
                    paint.SetStyle(Paint.Style.Stroke);
                    paint.StrokeWidth = 4;

                    _shape = new ShapeDrawable(new OvalShape());
                    // If the color isn't set, the shape uses black as the default.
                    _shape.Paint.Set(paint);
                    // If the bounds aren't set, the shape can't be drawn.
                    _shape.SetBounds(rect.Left, rect.Top, rect.Right, rect.Bottom);  
                }
           
                /// <summary>
                /// The drawable paints at its fixed bounds from the constructor, whatever size the
                /// view is given.
                /// </summary>
                protected override void OnDraw(Canvas canvas)
                {
                    _shape.Draw(canvas);
                }
            }
    }
}
