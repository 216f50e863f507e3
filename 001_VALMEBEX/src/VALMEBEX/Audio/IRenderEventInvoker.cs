/*
 * Lets managed code hold a Java fm/audio/RenderEvent object as IRenderEvent, and lets Java calls
 * to its five logging callbacks reach a managed implementation. Construction validates the handle
 * against the Java class and pins the object's runtime class with a global reference, which
 * Dispose frees. Each callback has a static delegate built on first request by its handler getter.
 * That delegate maps the JNI arguments to managed ones and calls the interface method on the
 * object's managed peer.
 */
using System;
using Android.Runtime;

namespace VALMEBEX.Audio
{
	[global::Android.Runtime.Register ("fm/audio/RenderEvent", DoNotGenerateAcw=true)]
	internal partial class IRenderEventInvoker : global::Java.Lang.Object, IRenderEvent
	{
		/// <summary>
		/// Resolved during type initialization and compared against every handle passed to the
		/// constructor.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("fm/audio/RenderEvent");
		IntPtr class_ref;

		/// <summary>
		/// Because Validate sits in the base-constructor argument, a foreign handle throws
		/// InvalidCastException before any wrapper state exists.
		/// </summary>
		public IRenderEventInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The local class reference from GetObjectClass would die with the current JNI frame,
			// hence the global copy and the immediate DeleteLocalRef.
			IntPtr c = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (c);
			JNIEnv.DeleteLocalRef (c);
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override Type ThresholdType {
			get { return typeof (IRenderEventInvoker); }
		}

		/// <summary>
		/// Returns the registered managed wrapper for the handle if one exists, and otherwise
		/// creates one; callers receive it typed as IRenderEvent.
		/// </summary>
		public static new IRenderEvent GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<IRenderEvent>(handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Subclass instances pass, since IsInstanceOf tests assignability rather than exact
			// class.
			if (!JNIEnv.IsInstanceOf(handle, java_class_ref))
				throw new InvalidCastException(string.Format("Unable to convert instance of type '{0}' to type '{1}'.", JNIEnv.GetClassNameFromInstance(handle), "fm.audio.RenderEvent"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Zeroing after the delete turns a repeated Dispose into a no-op for this reference.
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose(disposing);
		}

		/// <summary>
		/// One delegate per callback, shared across all instances and created on the first call to
		/// its getter.
		/// </summary>
		static Delegate cb_onDebugMessageLogged_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// The runtime finds this getter through the name in IRenderEvent's Register attribute for
		/// onDebugMessageLogged.
		/// </summary>
		static Delegate GetOnDebugMessageLogged_Ljava_lang_String_Handler ()
		{
			if (cb_onDebugMessageLogged_Ljava_lang_String_ == null)
				cb_onDebugMessageLogged_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>)n_OnDebugMessageLogged_Ljava_lang_String_);
			return cb_onDebugMessageLogged_Ljava_lang_String_;
		}

		/// <summary>
		/// The Java this reference and the string argument are only borrowed; DoNotTransfer on both
		/// conversions leaves them owned by the JNI caller.
		/// </summary>
		static void n_OnDebugMessageLogged_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::VALMEBEX.Audio.IRenderEvent __this = global::Java.Lang.Object.GetObject<global::VALMEBEX.Audio.IRenderEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Converts the jstring into a managed string before the interface method runs.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnDebugMessageLogged (p0);
		}
#pragma warning restore 0169
		IntPtr id_onDebugMessageLogged_Ljava_lang_String_;

		/// <summary>
		/// The error, fatal, info and warn blocks below follow the debug block line for line,
		/// changing only the target method.
		/// </summary>
		static Delegate cb_onErrorMessageLogged_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnErrorMessageLogged_Ljava_lang_String_Handler ()
		{
			if (cb_onErrorMessageLogged_Ljava_lang_String_ == null)
				cb_onErrorMessageLogged_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>)n_OnErrorMessageLogged_Ljava_lang_String_);
			return cb_onErrorMessageLogged_Ljava_lang_String_;
		}

		static void n_OnErrorMessageLogged_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::VALMEBEX.Audio.IRenderEvent __this = global::Java.Lang.Object.GetObject<global::VALMEBEX.Audio.IRenderEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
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

		/// <summary>
		/// Fatal messages reach OnFatalMessageLogged through the same borrowed-reference conversion
		/// as the other levels.
		/// </summary>
		static void n_OnFatalMessageLogged_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::VALMEBEX.Audio.IRenderEvent __this = global::Java.Lang.Object.GetObject<global::VALMEBEX.Audio.IRenderEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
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
			global::VALMEBEX.Audio.IRenderEvent __this = global::Java.Lang.Object.GetObject<global::VALMEBEX.Audio.IRenderEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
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
		/// Final callback: a warn-level message from Java ends up in the managed peer's
		/// OnWarnMessageLogged.
		/// </summary>
		static void n_OnWarnMessageLogged_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::VALMEBEX.Audio.IRenderEvent __this = global::Java.Lang.Object.GetObject<global::VALMEBEX.Audio.IRenderEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnWarnMessageLogged (p0);
		}
#pragma warning restore 0169
		IntPtr id_onWarnMessageLogged_Ljava_lang_String_;

	}
}
