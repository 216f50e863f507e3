// Stand-in for Android's android.view.Window, WindowManager, WindowFeatures and SoftInput as the app area uses them.
// MINIMAL-DECL: owned by views (this whole file)
using System;
using Android.Runtime;

namespace Android.Views
{
	[Register ("android/view/Window", DoNotGenerateAcw = true)]
	public partial class Window : Java.Lang.Object
	{
		protected Window (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}

	[Register ("android/view/WindowManager", "", "Android.Views.IWindowManagerInvoker")]
	public partial interface IWindowManager : IJavaObject
	{
	}

	public enum WindowFeatures
	{
		NoTitle = 1,
		ActionBar = 8,
	}

	[Flags]
	public enum SoftInput
	{
		AdjustPan = 32,
	}
}
