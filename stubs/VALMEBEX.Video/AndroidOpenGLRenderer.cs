// Stand-in for the VALMEBEX video library's binding: AndroidOpenGLRenderer members that 002's partial class lacks.
using System;
using Android.Runtime;

namespace VALMEBEX.Video
{
	public partial class AndroidOpenGLRenderer
	{
		[Register ("initialize", "(Lfm/video/RenderEvent;)V", "GetInitialize_Lfm_video_RenderEvent_Handler")]
		public virtual void Initialize (IRenderEvent p0)
		{
			if (id_initialize_Lfm_video_RenderEvent_ == IntPtr.Zero)
				id_initialize_Lfm_video_RenderEvent_ = JNIEnv.GetMethodID (class_ref, "initialize", "(Lfm/video/RenderEvent;)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_initialize_Lfm_video_RenderEvent_, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "initialize", "(Lfm/video/RenderEvent;)V"), new JValue (p0));
		}

		[Register ("render", "(Lfm/video/Buffer;)V", "GetRender_Lfm_video_Buffer_Handler")]
		public virtual void Render (Buffer p0)
		{
			if (id_render_Lfm_video_Buffer_ == IntPtr.Zero)
				id_render_Lfm_video_Buffer_ = JNIEnv.GetMethodID (class_ref, "render", "(Lfm/video/Buffer;)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_render_Lfm_video_Buffer_, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "render", "(Lfm/video/Buffer;)V"), new JValue (p0));
		}
	}
}
