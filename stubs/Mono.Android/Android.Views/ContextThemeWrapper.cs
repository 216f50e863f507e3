// Stand-in for Android's android.view.ContextThemeWrapper: a context with a theme id (themes are not applied).
using System;
using Android.Content;
using Android.Runtime;

namespace Android.Views
{
	[Register ("android/view/ContextThemeWrapper", DoNotGenerateAcw = true)]
	public partial class ContextThemeWrapper : ContextWrapper
	{
		public ContextThemeWrapper (Context @base, int themeResId) : base (@base) { ThemeResId = themeResId; }

		protected ContextThemeWrapper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		internal int ThemeResId { get; }
	}
}
