// MINIMAL-DECL: owned by app. Stand-in for Android's android.content.Context, declared here only so the views area builds before the merge.
using System;
using Android.Runtime;

namespace Android.Content
{
	// MINIMAL-DECL: owned by app
	[Register ("android/content/ContextWrapper", DoNotGenerateAcw = true)]
	public partial class ContextWrapper : Context
	{
		public ContextWrapper (Context @base) { }
		protected ContextWrapper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}
}
