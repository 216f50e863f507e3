// Stand-in for the VALMEBEX video library's binding: Plane members that 002's partial class lacks.
using System;
using Android.Runtime;

namespace VALMEBEX.Video
{
	public partial class Plane
	{
		// The body of the generated property setters (002's properties name it in their set accessors).
		void CallSetter (ref IntPtr id, string name, string signature, JValue value)
			=> Setter.Call (Handle, class_ref, ThresholdClass, GetType () == ThresholdType, ref id, name, signature, value);

		[Register ("setData", "([B)V", "GetSetData_arrayBHandler")]
		public virtual void SetData (byte[] p0)
		{
			if (id_setData_arrayB == IntPtr.Zero)
				id_setData_arrayB = JNIEnv.GetMethodID (class_ref, "setData", "([B)V");
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_setData_arrayB, new JValue (native_p0));
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setData", "([B)V"), new JValue (native_p0));
			JNIEnv.DeleteLocalRef (native_p0);
		}
	}
}
