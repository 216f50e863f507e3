/*
 * Declares the Java interfaces fm/video/CaptureEvent and fm/video/RenderEvent as managed
 * interfaces, and wraps Java objects that are RenderEvent instances. CaptureEvent covers captured
 * buffers, camera parameters and five log levels; RenderEvent covers the same five log levels.
 * Each interface method's Register attribute names the Java method, its JNI signature and a
 * handler getter on an invoker type. IRenderEventInvoker carries traffic in two directions. Its
 * constructor checks and wraps an existing Java handle. Its static n_ methods receive calls from
 * Java, find the managed peer of the Java object, convert the string argument, and forward the
 * call. Each handler getter builds its callback delegate on first request and returns that cached
 * delegate afterwards.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace VALMEBEX.Video {
	/// <java-name>
	/// fm/video/CaptureEvent
	/// </java-name>
	[Register ("fm/video/CaptureEvent", "", "VALMEBEX.Video.ICaptureEventInvoker")]
	public interface ICaptureEvent : IJavaObject {

		/// <java-name>
		/// onBufferCaptured
		/// </java-name>
		[Register ("onBufferCaptured", "(Lfm/video/Buffer;)V", "GetOnBufferCaptured_Lfm_video_Buffer_Handler:VALMEBEX.Video.ICaptureEventInvoker, VALMEBEX.Video")]
		void OnBufferCaptured (VALMEBEX.Video.Buffer p0);

		/// <java-name>
		/// onCameraParameters
		/// </java-name>
		[Register ("onCameraParameters", "(Landroid/hardware/Camera$Parameters;)V", "GetOnCameraParameters_Landroid_hardware_Camera_Parameters_Handler:VALMEBEX.Video.ICaptureEventInvoker, VALMEBEX.Video")]
		void OnCameraParameters (Android.Hardware.Camera.Parameters p0);

		/// <java-name>
		/// onDebugMessageLogged
		/// </java-name>
		[Register ("onDebugMessageLogged", "(Ljava/lang/String;)V", "GetOnDebugMessageLogged_Ljava_lang_String_Handler:VALMEBEX.Video.ICaptureEventInvoker, VALMEBEX.Video")]
		void OnDebugMessageLogged (string p0);

		/// <java-name>
		/// onErrorMessageLogged
		/// </java-name>
		[Register ("onErrorMessageLogged", "(Ljava/lang/String;)V", "GetOnErrorMessageLogged_Ljava_lang_String_Handler:VALMEBEX.Video.ICaptureEventInvoker, VALMEBEX.Video")]
		void OnErrorMessageLogged (string p0);

		/// <java-name>
		/// onFatalMessageLogged
		/// </java-name>
		[Register ("onFatalMessageLogged", "(Ljava/lang/String;)V", "GetOnFatalMessageLogged_Ljava_lang_String_Handler:VALMEBEX.Video.ICaptureEventInvoker, VALMEBEX.Video")]
		void OnFatalMessageLogged (string p0);

		/// <java-name>
		/// onInfoMessageLogged
		/// </java-name>
		[Register ("onInfoMessageLogged", "(Ljava/lang/String;)V", "GetOnInfoMessageLogged_Ljava_lang_String_Handler:VALMEBEX.Video.ICaptureEventInvoker, VALMEBEX.Video")]
		void OnInfoMessageLogged (string p0);

		/// <java-name>
		/// onWarnMessageLogged
		/// </java-name>
		[Register ("onWarnMessageLogged", "(Ljava/lang/String;)V", "GetOnWarnMessageLogged_Ljava_lang_String_Handler:VALMEBEX.Video.ICaptureEventInvoker, VALMEBEX.Video")]
		void OnWarnMessageLogged (string p0);

	}

	[global::Android.Runtime.Register ("fm/video/RenderEvent", DoNotGenerateAcw=true)]
	internal partial class IRenderEventInvoker : Java.Lang.Object, IRenderEvent {

		/// <summary>
		/// Global reference to the wrapped object's actual runtime Java class, which may differ
		/// from fm/video/RenderEvent itself; it serves as ThresholdClass and stays valid until
		/// Dispose releases it.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Validate runs as the base-constructor argument, so a handle that is not a RenderEvent
		/// throws InvalidCastException before the base wraps it and before any class lookup
		/// happens.
		/// </summary>
		public IRenderEventInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass yields a local reference, which is only valid in the current native
			// frame. It is promoted to a global reference that lasts as long as the wrapper. The
			// local one is freed straight away so repeated construction does not fill the
			// local-reference table.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Looked up once, when the type is initialised; Validate uses it as the class every
		/// wrapped handle must be an instance of.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("fm/video/RenderEvent");

		/// <summary>
		/// ThresholdClass and ThresholdType tell the Java.Lang.Object base which Java class and
		/// managed type this wrapper represents.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IRenderEventInvoker); }
		}

		/// <summary>
		/// Returns the managed peer for a Java handle, typed as IRenderEvent; transfer decides
		/// whether the caller's reference is taken over or left with the caller.
		/// </summary>
		public static IRenderEvent GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<IRenderEvent> (handle, transfer);
		}

		/// <summary>
		/// Returns the handle unchanged when it is an instance of fm/video/RenderEvent; otherwise
		/// the exception message names the object's actual Java class alongside the expected one.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "fm.video.RenderEvent"));
			return handle;
		}

		/// <summary>
		/// Releases the global class reference before base disposal runs.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			// Zeroing the field means a second Dispose finds IntPtr.Zero and skips
			// DeleteGlobalRef, instead of freeing the same reference twice.
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Static, so one callback delegate for onDebugMessageLogged is shared by all instances.
		/// </summary>
		static Delegate cb_onDebugMessageLogged_Ljava_lang_String_;
		IntPtr id_onDebugMessageLogged_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// This getter's name appears in the connector string of IRenderEvent.OnDebugMessageLogged.
		/// It wraps n_OnDebugMessageLogged_Ljava_lang_String_ in a delegate on the first request
		/// and returns that same delegate on later ones.
		/// </summary>
		static Delegate GetOnDebugMessageLogged_Ljava_lang_String_Handler ()
		{
			if (cb_onDebugMessageLogged_Ljava_lang_String_ == null)
				cb_onDebugMessageLogged_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnDebugMessageLogged_Ljava_lang_String_);
			return cb_onDebugMessageLogged_Ljava_lang_String_;
		}

		/// <summary>
		/// Entry point for a call from Java: jnienv is the JNI environment, native__this is the
		/// Java object receiving the call, and native_p0 is the Java string argument.
		/// </summary>
		static void n_OnDebugMessageLogged_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// DoNotTransfer because these references belong to the Java caller's frame and must
			// not be deleted here; GetObject maps the Java object to its managed peer so the call
			// lands on the managed implementation.
			VALMEBEX.Video.IRenderEvent __this = global::Java.Lang.Object.GetObject<VALMEBEX.Video.IRenderEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the Java string into a managed string while leaving the Java reference owned
			// by the caller.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnDebugMessageLogged (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Same pattern as the debug-level callback, here for onErrorMessageLogged.
		/// </summary>
		static Delegate cb_onErrorMessageLogged_Ljava_lang_String_;
		IntPtr id_onErrorMessageLogged_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnErrorMessageLogged_Ljava_lang_String_Handler ()
		{
			if (cb_onErrorMessageLogged_Ljava_lang_String_ == null)
				cb_onErrorMessageLogged_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnErrorMessageLogged_Ljava_lang_String_);
			return cb_onErrorMessageLogged_Ljava_lang_String_;
		}

		/// <summary>
		/// Resolves the managed peer without taking ownership, converts the string and forwards it
		/// to OnErrorMessageLogged.
		/// </summary>
		static void n_OnErrorMessageLogged_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			VALMEBEX.Video.IRenderEvent __this = global::Java.Lang.Object.GetObject<VALMEBEX.Video.IRenderEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnErrorMessageLogged (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Same pattern for onFatalMessageLogged: a cached delegate built on first request by the
		/// getter below.
		/// </summary>
		static Delegate cb_onFatalMessageLogged_Ljava_lang_String_;
		IntPtr id_onFatalMessageLogged_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnFatalMessageLogged_Ljava_lang_String_Handler ()
		{
			if (cb_onFatalMessageLogged_Ljava_lang_String_ == null)
				cb_onFatalMessageLogged_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnFatalMessageLogged_Ljava_lang_String_);
			return cb_onFatalMessageLogged_Ljava_lang_String_;
		}

		/// <summary>
		/// Resolves the managed peer without taking ownership, converts the string and forwards it
		/// to OnFatalMessageLogged.
		/// </summary>
		static void n_OnFatalMessageLogged_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			VALMEBEX.Video.IRenderEvent __this = global::Java.Lang.Object.GetObject<VALMEBEX.Video.IRenderEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnFatalMessageLogged (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Same pattern for onInfoMessageLogged.
		/// </summary>
		static Delegate cb_onInfoMessageLogged_Ljava_lang_String_;
		IntPtr id_onInfoMessageLogged_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnInfoMessageLogged_Ljava_lang_String_Handler ()
		{
			if (cb_onInfoMessageLogged_Ljava_lang_String_ == null)
				cb_onInfoMessageLogged_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnInfoMessageLogged_Ljava_lang_String_);
			return cb_onInfoMessageLogged_Ljava_lang_String_;
		}

		/// <summary>
		/// Resolves the managed peer without taking ownership, converts the string and forwards it
		/// to OnInfoMessageLogged.
		/// </summary>
		static void n_OnInfoMessageLogged_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			VALMEBEX.Video.IRenderEvent __this = global::Java.Lang.Object.GetObject<VALMEBEX.Video.IRenderEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnInfoMessageLogged (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Same pattern for onWarnMessageLogged, the last of the five log levels.
		/// </summary>
		static Delegate cb_onWarnMessageLogged_Ljava_lang_String_;
		IntPtr id_onWarnMessageLogged_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnWarnMessageLogged_Ljava_lang_String_Handler ()
		{
			if (cb_onWarnMessageLogged_Ljava_lang_String_ == null)
				cb_onWarnMessageLogged_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnWarnMessageLogged_Ljava_lang_String_);
			return cb_onWarnMessageLogged_Ljava_lang_String_;
		}

		/// <summary>
		/// Resolves the managed peer without taking ownership, converts the string and forwards it
		/// to OnWarnMessageLogged.
		/// </summary>
		static void n_OnWarnMessageLogged_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			VALMEBEX.Video.IRenderEvent __this = global::Java.Lang.Object.GetObject<VALMEBEX.Video.IRenderEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnWarnMessageLogged (p0);
		}
#pragma warning restore 0169

	}

	/// <java-name>
	/// fm/video/RenderEvent
	/// </java-name>
	[Register ("fm/video/RenderEvent", "", "VALMEBEX.Video.IRenderEventInvoker")]
	public interface IRenderEvent : IJavaObject {

		/// <java-name>
		/// onDebugMessageLogged
		/// </java-name>
		[Register ("onDebugMessageLogged", "(Ljava/lang/String;)V", "GetOnDebugMessageLogged_Ljava_lang_String_Handler:VALMEBEX.Video.IRenderEventInvoker, VALMEBEX.Video")]
		void OnDebugMessageLogged (string p0);

		/// <java-name>
		/// onErrorMessageLogged
		/// </java-name>
		[Register ("onErrorMessageLogged", "(Ljava/lang/String;)V", "GetOnErrorMessageLogged_Ljava_lang_String_Handler:VALMEBEX.Video.IRenderEventInvoker, VALMEBEX.Video")]
		void OnErrorMessageLogged (string p0);

		/// <java-name>
		/// onFatalMessageLogged
		/// </java-name>
		[Register ("onFatalMessageLogged", "(Ljava/lang/String;)V", "GetOnFatalMessageLogged_Ljava_lang_String_Handler:VALMEBEX.Video.IRenderEventInvoker, VALMEBEX.Video")]
		void OnFatalMessageLogged (string p0);

		/// <java-name>
		/// onInfoMessageLogged
		/// </java-name>
		[Register ("onInfoMessageLogged", "(Ljava/lang/String;)V", "GetOnInfoMessageLogged_Ljava_lang_String_Handler:VALMEBEX.Video.IRenderEventInvoker, VALMEBEX.Video")]
		void OnInfoMessageLogged (string p0);

		/// <java-name>
		/// onWarnMessageLogged
		/// </java-name>
		[Register ("onWarnMessageLogged", "(Ljava/lang/String;)V", "GetOnWarnMessageLogged_Ljava_lang_String_Handler:VALMEBEX.Video.IRenderEventInvoker, VALMEBEX.Video")]
		void OnWarnMessageLogged (string p0);

	}

}
