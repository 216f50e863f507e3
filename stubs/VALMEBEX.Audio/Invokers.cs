// Stand-in for the managed-to-Java half of the audio library's generated invokers: each member calls the
// wrapped Java object's method through JNIEnv, as the generated binding does.
using System;
using Android.Runtime;

namespace VALMEBEX.Audio
{
	partial class ICaptureEventInvoker
	{
		void Invoke (ref IntPtr id, string name, string signature, IntPtr native_p0)
		{
			if (id == IntPtr.Zero)
				id = JNIEnv.GetMethodID (class_ref, name, signature);
			JNIEnv.CallVoidMethod (Handle, id, new JValue (native_p0));
		}

		void Invoke (ref IntPtr id, string name, string p0)
		{
			IntPtr native_p0 = JNIEnv.NewString (p0);
			Invoke (ref id, name, "(Ljava/lang/String;)V", native_p0);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		public void OnBufferCaptured (Buffer p0) => Invoke (ref id_onBufferCaptured_Lfm_audio_Buffer_, "onBufferCaptured", "(Lfm/audio/Buffer;)V", JNIEnv.ToLocalJniHandle (p0));
		public void OnDebugMessageLogged (string p0) => Invoke (ref id_onDebugMessageLogged_Ljava_lang_String_, "onDebugMessageLogged", p0);
		public void OnErrorMessageLogged (string p0) => Invoke (ref id_onErrorMessageLogged_Ljava_lang_String_, "onErrorMessageLogged", p0);
		public void OnFatalMessageLogged (string p0) => Invoke (ref id_onFatalMessageLogged_Ljava_lang_String_, "onFatalMessageLogged", p0);
		public void OnInfoMessageLogged (string p0) => Invoke (ref id_onInfoMessageLogged_Ljava_lang_String_, "onInfoMessageLogged", p0);
		public void OnWarnMessageLogged (string p0) => Invoke (ref id_onWarnMessageLogged_Ljava_lang_String_, "onWarnMessageLogged", p0);
	}

	partial class IRenderEventInvoker
	{
		void Invoke (ref IntPtr id, string name, string p0)
		{
			if (id == IntPtr.Zero)
				id = JNIEnv.GetMethodID (class_ref, name, "(Ljava/lang/String;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JNIEnv.CallVoidMethod (Handle, id, new JValue (native_p0));
			JNIEnv.DeleteLocalRef (native_p0);
		}

		public void OnDebugMessageLogged (string p0) => Invoke (ref id_onDebugMessageLogged_Ljava_lang_String_, "onDebugMessageLogged", p0);
		public void OnErrorMessageLogged (string p0) => Invoke (ref id_onErrorMessageLogged_Ljava_lang_String_, "onErrorMessageLogged", p0);
		public void OnFatalMessageLogged (string p0) => Invoke (ref id_onFatalMessageLogged_Ljava_lang_String_, "onFatalMessageLogged", p0);
		public void OnInfoMessageLogged (string p0) => Invoke (ref id_onInfoMessageLogged_Ljava_lang_String_, "onInfoMessageLogged", p0);
		public void OnWarnMessageLogged (string p0) => Invoke (ref id_onWarnMessageLogged_Ljava_lang_String_, "onWarnMessageLogged", p0);
	}
}
