/*
 * Declares the managed form of the Java callback interface fm/audio/RenderEvent, which carries log
 * messages at five severity levels and, unlike CaptureEvent, has no buffer callback.
 * IRenderEventInvoker wraps Java instances of it, and the connector strings in the Register
 * attributes name that invoker's handler methods.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace VALMEBEX.Audio {

	[global::Android.Runtime.Register ("fm/audio/RenderEvent", "", "VALMEBEX.Audio.IRenderEventInvoker")]
	public interface IRenderEvent : IJavaObject, IDisposable {

		/// <summary>
		/// Each String parameter arrives in managed code as a .NET string converted by
		/// IRenderEventInvoker.
		/// </summary>
		[global::Android.Runtime.Register ("onDebugMessageLogged", "(Ljava/lang/String;)V", "GetOnDebugMessageLogged_Ljava_lang_String_Handler:VALMEBEX.Audio.IRenderEventInvoker, VALMEBEX.Audio")]
		void OnDebugMessageLogged (string p0);

		[global::Android.Runtime.Register ("onErrorMessageLogged", "(Ljava/lang/String;)V", "GetOnErrorMessageLogged_Ljava_lang_String_Handler:VALMEBEX.Audio.IRenderEventInvoker, VALMEBEX.Audio")]
		void OnErrorMessageLogged (string p0);

		[global::Android.Runtime.Register ("onFatalMessageLogged", "(Ljava/lang/String;)V", "GetOnFatalMessageLogged_Ljava_lang_String_Handler:VALMEBEX.Audio.IRenderEventInvoker, VALMEBEX.Audio")]
		void OnFatalMessageLogged (string p0);

		[global::Android.Runtime.Register ("onInfoMessageLogged", "(Ljava/lang/String;)V", "GetOnInfoMessageLogged_Ljava_lang_String_Handler:VALMEBEX.Audio.IRenderEventInvoker, VALMEBEX.Audio")]
		void OnInfoMessageLogged (string p0);

		[global::Android.Runtime.Register ("onWarnMessageLogged", "(Ljava/lang/String;)V", "GetOnWarnMessageLogged_Ljava_lang_String_Handler:VALMEBEX.Audio.IRenderEventInvoker, VALMEBEX.Audio")]
		void OnWarnMessageLogged (string p0);
	}
}
