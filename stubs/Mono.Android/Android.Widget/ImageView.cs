// Stand-in for Android's android.widget.ImageView and ImageButton: they keep the drawable (and its resource id); nothing is drawn.
using System;
using System.Text;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;

namespace Android.Widget
{
	[Register ("android/widget/ImageView", DoNotGenerateAcw = true)]
	public partial class ImageView : View
	{
		public ImageView (Context context) : base (context) { }

		protected ImageView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public Drawable Drawable { get; private set; }

		/// <summary>The resource id of the image set by SetImageResource, 0 otherwise.</summary>
		internal int ImageResource { get; private set; }

		public void SetImageResource (int resId)
		{
			ImageResource = resId;
			Drawable = new BitmapDrawable (BitmapFactory.DecodeResource (null, resId));
		}

		public void SetImageDrawable (Drawable drawable)
		{
			ImageResource = 0;
			Drawable = drawable;
		}

		public void SetImageBitmap (Bitmap bm) => SetImageDrawable (bm == null ? null : new BitmapDrawable (bm));

		public void SetScaleType (ScaleType scaleType) { }

		internal override void DescribeState (StringBuilder into)
		{
			if (ImageResource != 0)
				into.Append (" img:").Append (ResourceTable.NameOf (ImageResource) ?? ImageResource.ToString ());
			else if (Drawable is BitmapDrawable { Bitmap: Bitmap picture })
				into.Append (" picture:").Append (picture.Width).Append ('x').Append (picture.Height);
		}

		public enum ScaleType { Matrix, FitXy, FitStart, FitCenter, FitEnd, Center, CenterCrop, CenterInside }
	}

	[Register ("android/widget/ImageButton", DoNotGenerateAcw = true)]
	public partial class ImageButton : ImageView
	{
		public ImageButton (Context context) : base (context) { }

		protected ImageButton (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}
}
