// Stand-in for the VALMEBEX video library's binding: IRenderEventInvoker's calls into a Java fm.video.RenderEvent.
using System;
using Android.Runtime;

namespace VALMEBEX.Video
{
	internal partial class IRenderEventInvoker
	{
		void Call (ref IntPtr id, string name, string p0)
		{
			if (id == IntPtr.Zero)
				id = JNIEnv.GetMethodID (class_ref, name, "(Ljava/lang/String;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JNIEnv.CallVoidMethod (Handle, id, new JValue (native_p0));
			JNIEnv.DeleteLocalRef (native_p0);
		}

		public void OnDebugMessageLogged (string p0) => Call (ref id_onDebugMessageLogged_Ljava_lang_String_, "onDebugMessageLogged", p0);
		public void OnErrorMessageLogged (string p0) => Call (ref id_onErrorMessageLogged_Ljava_lang_String_, "onErrorMessageLogged", p0);
		public void OnFatalMessageLogged (string p0) => Call (ref id_onFatalMessageLogged_Ljava_lang_String_, "onFatalMessageLogged", p0);
		public void OnInfoMessageLogged (string p0) => Call (ref id_onInfoMessageLogged_Ljava_lang_String_, "onInfoMessageLogged", p0);
		public void OnWarnMessageLogged (string p0) => Call (ref id_onWarnMessageLogged_Ljava_lang_String_, "onWarnMessageLogged", p0);
	}
}
