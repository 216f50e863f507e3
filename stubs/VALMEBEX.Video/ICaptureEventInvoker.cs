// Stand-in for the VALMEBEX video library's binding: the invoker of fm.video.CaptureEvent that ICaptureEvent's [Register] names.
using System;
using Android.Runtime;

namespace VALMEBEX.Video
{
	[Register ("fm/video/CaptureEvent", DoNotGenerateAcw=true)]
	internal partial class ICaptureEventInvoker : Java.Lang.Object, ICaptureEvent
	{
		static IntPtr java_class_ref = JNIEnv.FindClass ("fm/video/CaptureEvent");
		IntPtr class_ref;

		public ICaptureEventInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override Type ThresholdType {
			get { return typeof (ICaptureEventInvoker); }
		}

		public static ICaptureEvent GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<ICaptureEvent> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "fm.video.CaptureEvent"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		// Java -> managed: the connectors named by ICaptureEvent's [Register] attributes.

		static Delegate cb_onBufferCaptured_Lfm_video_Buffer_;
		static Delegate GetOnBufferCaptured_Lfm_video_Buffer_Handler ()
		{
			if (cb_onBufferCaptured_Lfm_video_Buffer_ == null)
				cb_onBufferCaptured_Lfm_video_Buffer_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnBufferCaptured_Lfm_video_Buffer_);
			return cb_onBufferCaptured_Lfm_video_Buffer_;
		}

		static void n_OnBufferCaptured_Lfm_video_Buffer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			ICaptureEvent __this = Java.Lang.Object.GetObject<ICaptureEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Buffer p0 = Java.Lang.Object.GetObject<Buffer> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnBufferCaptured (p0);
		}

		static Delegate cb_onCameraParameters_Landroid_hardware_Camera_Parameters_;
		static Delegate GetOnCameraParameters_Landroid_hardware_Camera_Parameters_Handler ()
		{
			if (cb_onCameraParameters_Landroid_hardware_Camera_Parameters_ == null)
				cb_onCameraParameters_Landroid_hardware_Camera_Parameters_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnCameraParameters_Landroid_hardware_Camera_Parameters_);
			return cb_onCameraParameters_Landroid_hardware_Camera_Parameters_;
		}

		static void n_OnCameraParameters_Landroid_hardware_Camera_Parameters_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			ICaptureEvent __this = Java.Lang.Object.GetObject<ICaptureEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Android.Hardware.Camera.Parameters p0 = Java.Lang.Object.GetObject<Android.Hardware.Camera.Parameters> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnCameraParameters (p0);
		}

		static Delegate cb_onDebugMessageLogged_Ljava_lang_String_;
		static Delegate GetOnDebugMessageLogged_Ljava_lang_String_Handler ()
		{
			if (cb_onDebugMessageLogged_Ljava_lang_String_ == null)
				cb_onDebugMessageLogged_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnDebugMessageLogged_Ljava_lang_String_);
			return cb_onDebugMessageLogged_Ljava_lang_String_;
		}

		static void n_OnDebugMessageLogged_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			ICaptureEvent __this = Java.Lang.Object.GetObject<ICaptureEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnDebugMessageLogged (JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer));
		}

		static Delegate cb_onErrorMessageLogged_Ljava_lang_String_;
		static Delegate GetOnErrorMessageLogged_Ljava_lang_String_Handler ()
		{
			if (cb_onErrorMessageLogged_Ljava_lang_String_ == null)
				cb_onErrorMessageLogged_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnErrorMessageLogged_Ljava_lang_String_);
			return cb_onErrorMessageLogged_Ljava_lang_String_;
		}

		static void n_OnErrorMessageLogged_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			ICaptureEvent __this = Java.Lang.Object.GetObject<ICaptureEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnErrorMessageLogged (JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer));
		}

		static Delegate cb_onFatalMessageLogged_Ljava_lang_String_;
		static Delegate GetOnFatalMessageLogged_Ljava_lang_String_Handler ()
		{
			if (cb_onFatalMessageLogged_Ljava_lang_String_ == null)
				cb_onFatalMessageLogged_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnFatalMessageLogged_Ljava_lang_String_);
			return cb_onFatalMessageLogged_Ljava_lang_String_;
		}

		static void n_OnFatalMessageLogged_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			ICaptureEvent __this = Java.Lang.Object.GetObject<ICaptureEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnFatalMessageLogged (JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer));
		}

		static Delegate cb_onInfoMessageLogged_Ljava_lang_String_;
		static Delegate GetOnInfoMessageLogged_Ljava_lang_String_Handler ()
		{
			if (cb_onInfoMessageLogged_Ljava_lang_String_ == null)
				cb_onInfoMessageLogged_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnInfoMessageLogged_Ljava_lang_String_);
			return cb_onInfoMessageLogged_Ljava_lang_String_;
		}

		static void n_OnInfoMessageLogged_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			ICaptureEvent __this = Java.Lang.Object.GetObject<ICaptureEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnInfoMessageLogged (JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer));
		}

		static Delegate cb_onWarnMessageLogged_Ljava_lang_String_;
		static Delegate GetOnWarnMessageLogged_Ljava_lang_String_Handler ()
		{
			if (cb_onWarnMessageLogged_Ljava_lang_String_ == null)
				cb_onWarnMessageLogged_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnWarnMessageLogged_Ljava_lang_String_);
			return cb_onWarnMessageLogged_Ljava_lang_String_;
		}

		static void n_OnWarnMessageLogged_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			ICaptureEvent __this = Java.Lang.Object.GetObject<ICaptureEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnWarnMessageLogged (JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer));
		}

		// managed -> Java: calls on a wrapped Java implementation.

		IntPtr id_onBufferCaptured_Lfm_video_Buffer_;
		public void OnBufferCaptured (Buffer p0)
		{
			if (id_onBufferCaptured_Lfm_video_Buffer_ == IntPtr.Zero)
				id_onBufferCaptured_Lfm_video_Buffer_ = JNIEnv.GetMethodID (class_ref, "onBufferCaptured", "(Lfm/video/Buffer;)V");
			JNIEnv.CallVoidMethod (Handle, id_onBufferCaptured_Lfm_video_Buffer_, new JValue (p0));
		}

		IntPtr id_onCameraParameters_Landroid_hardware_Camera_Parameters_;
		public void OnCameraParameters (Android.Hardware.Camera.Parameters p0)
		{
			if (id_onCameraParameters_Landroid_hardware_Camera_Parameters_ == IntPtr.Zero)
				id_onCameraParameters_Landroid_hardware_Camera_Parameters_ = JNIEnv.GetMethodID (class_ref, "onCameraParameters", "(Landroid/hardware/Camera$Parameters;)V");
			JNIEnv.CallVoidMethod (Handle, id_onCameraParameters_Landroid_hardware_Camera_Parameters_, new JValue (p0));
		}

		IntPtr id_onDebugMessageLogged_Ljava_lang_String_, id_onErrorMessageLogged_Ljava_lang_String_, id_onFatalMessageLogged_Ljava_lang_String_,
			id_onInfoMessageLogged_Ljava_lang_String_, id_onWarnMessageLogged_Ljava_lang_String_;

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
