/*
 * Lets managed code hold a Java fm/audio/CaptureEvent object as ICaptureEvent, and routes Java
 * calls of its six callback methods into managed implementations. The constructor checks the
 * handle against the Java class, then keeps a global reference to the object's runtime class until
 * Dispose releases it. Each callback has a lazily built static delegate, handed out by its handler
 * getter. That delegate converts the JNI arguments to managed objects and calls the matching
 * interface method on the managed peer.
 */
using System;
using Android.Runtime;

namespace VALMEBEX.Audio
{
	[global::Android.Runtime.Register ("fm/audio/CaptureEvent", DoNotGenerateAcw=true)]
	internal partial class ICaptureEventInvoker : global::Java.Lang.Object, ICaptureEvent
	{
		/// <summary>
		/// Looked up once when the type is initialized, and used only by Validate to test incoming
		/// handles.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("fm/audio/CaptureEvent");
		/// <summary>
		/// Global reference to the wrapped object's own runtime class, which may be a subclass of
		/// fm/audio/CaptureEvent; it is zero after Dispose.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Validate runs inside the base-constructor argument, so a handle of the wrong class
		/// throws before the base object takes the handle.
		/// </summary>
		public ICaptureEventInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass yields a local reference that is valid only in the current JNI frame,
			// so it is promoted to a global one and the local one is deleted at once.
			IntPtr c = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (c);
			JNIEnv.DeleteLocalRef (c);
		}

		/// <summary>
		/// Reports the wrapped object's actual class, not the interface class, to the
		/// Java.Lang.Object base.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override Type ThresholdType {
			get { return typeof (ICaptureEventInvoker); }
		}

		/// <summary>
		/// Hides the base GetObject so callers get the result typed as ICaptureEvent; transfer
		/// tells whether the returned wrapper takes over the handle reference.
		/// </summary>
		public static new ICaptureEvent GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<ICaptureEvent>(handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// On a mismatch, the message names the instance's actual Java class and the expected
			// fm.audio.CaptureEvent; subclass instances pass, since IsInstanceOf tests
			// assignability.
			if (!JNIEnv.IsInstanceOf(handle, java_class_ref))
				throw new InvalidCastException(string.Format("Unable to convert instance of type '{0}' to type '{1}'.", JNIEnv.GetClassNameFromInstance(handle), "fm.audio.CaptureEvent"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The check and the zeroing make a second Dispose call skip DeleteGlobalRef instead of
			// freeing the same reference twice.
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose(disposing);
		}

		/// <summary>
		/// Cached delegate shared by all instances; it is built on first request and reused for
		/// every later registration.
		/// </summary>
		static Delegate cb_onBufferCaptured_Lfm_audio_Buffer_;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on ICaptureEvent.OnBufferCaptured; the Android runtime
		/// calls it to obtain the delegate it binds to the Java native method.
		/// </summary>
		static Delegate GetOnBufferCaptured_Lfm_audio_Buffer_Handler ()
		{
			if (cb_onBufferCaptured_Lfm_audio_Buffer_ == null)
				cb_onBufferCaptured_Lfm_audio_Buffer_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>)n_OnBufferCaptured_Lfm_audio_Buffer_);
			return cb_onBufferCaptured_Lfm_audio_Buffer_;
		}

		/// <summary>
		/// jnienv is the JNI environment, native__this is the Java object the call was made on, and
		/// native_p0 is the Buffer argument; none of these references is owned here.
		/// </summary>
		static void n_OnBufferCaptured_Lfm_audio_Buffer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Resolves the managed peer of the Java object; DoNotTransfer leaves the caller's
			// reference owned by the JVM.
			global::VALMEBEX.Audio.ICaptureEvent __this = global::Java.Lang.Object.GetObject<global::VALMEBEX.Audio.ICaptureEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Java Buffer is wrapped, or its existing wrapper is reused, without taking
			// ownership of the argument reference.
			global::VALMEBEX.Audio.Buffer p0 = global::Java.Lang.Object.GetObject<global::VALMEBEX.Audio.Buffer> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnBufferCaptured (p0);
		}
#pragma warning restore 0169
		IntPtr id_onBufferCaptured_Lfm_audio_Buffer_;

		/// <summary>
		/// Same lazy-delegate pattern as the buffer callback, here for
		/// onDebugMessageLogged(String).
		/// </summary>
		static Delegate cb_onDebugMessageLogged_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnDebugMessageLogged_Ljava_lang_String_Handler ()
		{
			if (cb_onDebugMessageLogged_Ljava_lang_String_ == null)
				cb_onDebugMessageLogged_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>)n_OnDebugMessageLogged_Ljava_lang_String_);
			return cb_onDebugMessageLogged_Ljava_lang_String_;
		}

		static void n_OnDebugMessageLogged_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::VALMEBEX.Audio.ICaptureEvent __this = global::Java.Lang.Object.GetObject<global::VALMEBEX.Audio.ICaptureEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The jstring is converted into a managed string before the interface call, and the
			// reference stays with its caller.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnDebugMessageLogged (p0);
		}
#pragma warning restore 0169
		IntPtr id_onDebugMessageLogged_Ljava_lang_String_;

		static Delegate cb_onErrorMessageLogged_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// The error, fatal, info and warn blocks repeat the debug pattern, each differing only in
		/// which interface method it calls.
		/// </summary>
		static Delegate GetOnErrorMessageLogged_Ljava_lang_String_Handler ()
		{
			if (cb_onErrorMessageLogged_Ljava_lang_String_ == null)
				cb_onErrorMessageLogged_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>)n_OnErrorMessageLogged_Ljava_lang_String_);
			return cb_onErrorMessageLogged_Ljava_lang_String_;
		}

		static void n_OnErrorMessageLogged_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::VALMEBEX.Audio.ICaptureEvent __this = global::Java.Lang.Object.GetObject<global::VALMEBEX.Audio.ICaptureEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnErrorMessageLogged (p0);
		}
#pragma warning restore 0169
		IntPtr id_onErrorMessageLogged_Ljava_lang_String_;

		static Delegate cb_onFatalMessageLogged_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnFatalMessageLogged_Ljava_lang_String_Handler ()
		{
			if (cb_onFatalMessageLogged_Ljava_lang_String_ == null)
				cb_onFatalMessageLogged_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>)n_OnFatalMessageLogged_Ljava_lang_String_);
			return cb_onFatalMessageLogged_Ljava_lang_String_;
		}

		static void n_OnFatalMessageLogged_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::VALMEBEX.Audio.ICaptureEvent __this = global::Java.Lang.Object.GetObject<global::VALMEBEX.Audio.ICaptureEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnFatalMessageLogged (p0);
		}
#pragma warning restore 0169
		IntPtr id_onFatalMessageLogged_Ljava_lang_String_;

		static Delegate cb_onInfoMessageLogged_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnInfoMessageLogged_Ljava_lang_String_Handler ()
		{
			if (cb_onInfoMessageLogged_Ljava_lang_String_ == null)
				cb_onInfoMessageLogged_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>)n_OnInfoMessageLogged_Ljava_lang_String_);
			return cb_onInfoMessageLogged_Ljava_lang_String_;
		}

		static void n_OnInfoMessageLogged_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::VALMEBEX.Audio.ICaptureEvent __this = global::Java.Lang.Object.GetObject<global::VALMEBEX.Audio.ICaptureEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnInfoMessageLogged (p0);
		}
#pragma warning restore 0169
		IntPtr id_onInfoMessageLogged_Ljava_lang_String_;

		static Delegate cb_onWarnMessageLogged_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnWarnMessageLogged_Ljava_lang_String_Handler ()
		{
			if (cb_onWarnMessageLogged_Ljava_lang_String_ == null)
				cb_onWarnMessageLogged_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>)n_OnWarnMessageLogged_Ljava_lang_String_);
			return cb_onWarnMessageLogged_Ljava_lang_String_;
		}

		/// <summary>
		/// Last handler; a warn-level message ends up in OnWarnMessageLogged on the managed peer.
		/// </summary>
		static void n_OnWarnMessageLogged_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::VALMEBEX.Audio.ICaptureEvent __this = global::Java.Lang.Object.GetObject<global::VALMEBEX.Audio.ICaptureEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnWarnMessageLogged (p0);
		}
#pragma warning restore 0169
		IntPtr id_onWarnMessageLogged_Ljava_lang_String_;

	}
}
