// Stand-in for Android's android.view.View, ViewGroup and ViewStates as the app area uses them.
// MINIMAL-DECL: owned by views (this whole file; the views area's View.cs/ViewGroup.cs/ViewStates win at merge)
using System;
using Android.Content;
using Android.Runtime;

namespace Android.Views
{
	[Register ("android/view/View", DoNotGenerateAcw = true)]
	public partial class View : Java.Lang.Object
	{
		public View (Context context) { }

		protected View (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public ViewStates Visibility { get; set; }

		public View FindViewById (int id) => null;

		public T FindViewById<T> (int id) where T : View => null;
	}

	[Register ("android/view/ViewGroup", DoNotGenerateAcw = true)]
	public partial class ViewGroup : View
	{
		public ViewGroup (Context context) : base (context) { }

		protected ViewGroup (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public void AddView (View child) { }

		public void RemoveView (View view) { }
	}

	public enum ViewStates
	{
		Visible = 0,
		Invisible = 4,
		Gone = 8,
	}
}
