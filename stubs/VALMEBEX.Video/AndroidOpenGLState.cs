// Stand-in for the VALMEBEX video library's binding: AndroidOpenGLState.LoadBuffer, which 002's partial class lacks.
using System;
using Android.Runtime;

namespace VALMEBEX.Video
{
	public partial class AndroidOpenGLState
	{
		[Register ("loadBuffer", "(Lfm/video/Buffer;)V", "GetLoadBuffer_Lfm_video_Buffer_Handler")]
		public virtual void LoadBuffer (Buffer p0)
		{
			if (id_loadBuffer_Lfm_video_Buffer_ == IntPtr.Zero)
				id_loadBuffer_Lfm_video_Buffer_ = JNIEnv.GetMethodID (class_ref, "loadBuffer", "(Lfm/video/Buffer;)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_loadBuffer_Lfm_video_Buffer_, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "loadBuffer", "(Lfm/video/Buffer;)V"), new JValue (p0));
		}
	}
}
