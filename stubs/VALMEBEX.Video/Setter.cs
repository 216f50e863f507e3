// Stand-in for the VALMEBEX video library's binding: the body that the generated property setters share.
using System;
using Android.Runtime;

namespace VALMEBEX.Video
{
	static class Setter
	{
		internal static void Call (IntPtr handle, IntPtr class_ref, IntPtr thresholdClass, bool declared, ref IntPtr id, string name, string signature, JValue value)
		{
			if (id == IntPtr.Zero)
				id = JNIEnv.GetMethodID (class_ref, name, signature);
			if (declared)
				JNIEnv.CallVoidMethod (handle, id, value);
			else
				JNIEnv.CallNonvirtualVoidMethod (handle, thresholdClass, JNIEnv.GetMethodID (thresholdClass, name, signature), value);
		}
	}
}
