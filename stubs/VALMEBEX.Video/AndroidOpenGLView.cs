// Stand-in for the VALMEBEX video library's binding: AndroidOpenGLView members that 002's partial class lacks.
using System;
using Android.Runtime;
using Javax.Microedition.Khronos.Egl;
using Javax.Microedition.Khronos.Opengles;

namespace VALMEBEX.Video
{
	public partial class AndroidOpenGLView
	{
		const string sig_onDrawFrame = "(Ljavax/microedition/khronos/opengles/GL10;)V";
		const string sig_onSurfaceChanged = "(Ljavax/microedition/khronos/opengles/GL10;II)V";
		const string sig_onSurfaceCreated = "(Ljavax/microedition/khronos/opengles/GL10;Ljavax/microedition/khronos/egl/EGLConfig;)V";

		// final in Java: no connector, always a virtual call
		[Register ("onDrawFrame", sig_onDrawFrame, "")]
		public void OnDrawFrame (IGL10 p0)
		{
			if (id_onDrawFrame_Ljavax_microedition_khronos_opengles_GL10_ == IntPtr.Zero)
				id_onDrawFrame_Ljavax_microedition_khronos_opengles_GL10_ = JNIEnv.GetMethodID (class_ref, "onDrawFrame", sig_onDrawFrame);
			JNIEnv.CallVoidMethod (Handle, id_onDrawFrame_Ljavax_microedition_khronos_opengles_GL10_, new JValue (p0));
		}

		[Register ("onSurfaceChanged", sig_onSurfaceChanged, "GetOnSurfaceChanged_Ljavax_microedition_khronos_opengles_GL10_IIHandler")]
		public virtual void OnSurfaceChanged (IGL10 p0, int p1, int p2)
		{
			if (id_onSurfaceChanged_Ljavax_microedition_khronos_opengles_GL10_II == IntPtr.Zero)
				id_onSurfaceChanged_Ljavax_microedition_khronos_opengles_GL10_II = JNIEnv.GetMethodID (class_ref, "onSurfaceChanged", sig_onSurfaceChanged);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_onSurfaceChanged_Ljavax_microedition_khronos_opengles_GL10_II, new JValue (p0), new JValue (p1), new JValue (p2));
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onSurfaceChanged", sig_onSurfaceChanged), new JValue (p0), new JValue (p1), new JValue (p2));
		}

		[Register ("onSurfaceCreated", sig_onSurfaceCreated, "GetOnSurfaceCreated_Ljavax_microedition_khronos_opengles_GL10_Ljavax_microedition_khronos_egl_EGLConfig_Handler")]
		public virtual void OnSurfaceCreated (IGL10 p0, EGLConfig p1)
		{
			if (id_onSurfaceCreated_Ljavax_microedition_khronos_opengles_GL10_Ljavax_microedition_khronos_egl_EGLConfig_ == IntPtr.Zero)
				id_onSurfaceCreated_Ljavax_microedition_khronos_opengles_GL10_Ljavax_microedition_khronos_egl_EGLConfig_ = JNIEnv.GetMethodID (class_ref, "onSurfaceCreated", sig_onSurfaceCreated);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_onSurfaceCreated_Ljavax_microedition_khronos_opengles_GL10_Ljavax_microedition_khronos_egl_EGLConfig_, new JValue (p0), new JValue (p1));
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onSurfaceCreated", sig_onSurfaceCreated), new JValue (p0), new JValue (p1));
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
