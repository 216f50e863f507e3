// Stand-in for Android's android.content.ContextWrapper: a context that wraps another one.
using System;
using Android.Runtime;

namespace Android.Content
{
	[Register ("android/content/ContextWrapper", DoNotGenerateAcw = true)]
	public partial class ContextWrapper : Context
	{
		public ContextWrapper (Context @base) { BaseContext = @base ?? new ContextImpl (); }

		protected ContextWrapper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { BaseContext = new ContextImpl (); }

		public Context BaseContext { get; }
	}
}
