/*
 * Declares the managed form of the Java callback interface fm/audio/CaptureEvent, which receives
 * captured audio buffers and log messages at five severity levels. ICaptureEventInvoker wraps Java
 * objects that implement it. Managed implementations are reached from Java through the handler
 * methods that the Register attributes name.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace VALMEBEX.Audio {

	/// <summary>
	/// The third argument names the invoker type used when a Java instance without a managed peer
	/// must be returned as this interface.
	/// </summary>
	[global::Android.Runtime.Register ("fm/audio/CaptureEvent", "", "VALMEBEX.Audio.ICaptureEventInvoker")]
	public interface ICaptureEvent : IJavaObject, IDisposable {

		/// <summary>
		/// The connector string names the static method on ICaptureEventInvoker that supplies the
		/// JNI callback delegate for this Java signature.
		/// </summary>
		[global::Android.Runtime.Register ("onBufferCaptured", "(Lfm/audio/Buffer;)V", "GetOnBufferCaptured_Lfm_audio_Buffer_Handler:VALMEBEX.Audio.ICaptureEventInvoker, VALMEBEX.Audio")]
		void OnBufferCaptured (global::VALMEBEX.Audio.Buffer p0);

		[global::Android.Runtime.Register ("onDebugMessageLogged", "(Ljava/lang/String;)V", "GetOnDebugMessageLogged_Ljava_lang_String_Handler:VALMEBEX.Audio.ICaptureEventInvoker, VALMEBEX.Audio")]
		void OnDebugMessageLogged (string p0);

		[global::Android.Runtime.Register ("onErrorMessageLogged", "(Ljava/lang/String;)V", "GetOnErrorMessageLogged_Ljava_lang_String_Handler:VALMEBEX.Audio.ICaptureEventInvoker, VALMEBEX.Audio")]
		void OnErrorMessageLogged (string p0);

		[global::Android.Runtime.Register ("onFatalMessageLogged", "(Ljava/lang/String;)V", "GetOnFatalMessageLogged_Ljava_lang_String_Handler:VALMEBEX.Audio.ICaptureEventInvoker, VALMEBEX.Audio")]
		void OnFatalMessageLogged (string p0);

		[global::Android.Runtime.Register ("onInfoMessageLogged", "(Ljava/lang/String;)V", "GetOnInfoMessageLogged_Ljava_lang_String_Handler:VALMEBEX.Audio.ICaptureEventInvoker, VALMEBEX.Audio")]
		void OnInfoMessageLogged (string p0);

		[global::Android.Runtime.Register ("onWarnMessageLogged", "(Ljava/lang/String;)V", "GetOnWarnMessageLogged_Ljava_lang_String_Handler:VALMEBEX.Audio.ICaptureEventInvoker, VALMEBEX.Audio")]
		void OnWarnMessageLogged (string p0);
	}
}
