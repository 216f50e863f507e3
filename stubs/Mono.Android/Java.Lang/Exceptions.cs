// Stand-in for java.lang.Throwable, Exception and RuntimeException: Java exceptions as managed exceptions with a handle.
using System;
using Android.Runtime;

namespace Java.Lang
{
	[Register ("java/lang/Throwable", DoNotGenerateAcw = true)]
	public partial class Throwable : System.Exception, IJavaObject
	{
		IntPtr handle;

		public Throwable (IntPtr javaReference, JniHandleOwnership transfer)
		{
			handle = javaReference;
			if (javaReference != IntPtr.Zero)
				JNIEnv.Bind (javaReference, this);
		}

		public IntPtr Handle => handle;

		public void Dispose () { }
	}

	[Register ("java/lang/Exception", DoNotGenerateAcw = true)]
	public partial class Exception : Throwable
	{
		public Exception (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}

	[Register ("java/lang/RuntimeException", DoNotGenerateAcw = true)]
	public partial class RuntimeException : Exception
	{
		public RuntimeException (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}
}
