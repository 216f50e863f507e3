// Stand-in for Android's android.view.Display: a screen's size and rotation.
using System;
using Android.Runtime;

namespace Android.Views
{
	[Register ("android/view/Display", DoNotGenerateAcw = true)]
	public partial class Display : Java.Lang.Object
	{
		protected Display (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}
}
