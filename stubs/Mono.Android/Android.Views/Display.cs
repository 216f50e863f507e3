// Stand-in for Android's android.view.Display: one portrait screen that does not rotate.
using System;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
	[Register ("android/view/Display", DoNotGenerateAcw = true)]
	public partial class Display : Java.Lang.Object
	{
		internal Display () { }

		protected Display (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public SurfaceOrientation Rotation => SurfaceOrientation.Rotation0;

		/// <summary>The metrics object already holds the device's values (Resources.DisplayMetrics).</summary>
		public void GetMetrics (DisplayMetrics outMetrics) { }
	}
}
