/*
 * Wraps a Java object of class fm/video/AndroidCapturer so that C# code can use it. Through it, C#
 * can read and set the object's int and boolean settings, get its camera, label, preview object
 * and device names, and call start, stop and destroy. Each getter and method caches its JNI method
 * ID in a static field, looked up on first use against the class handle from class_ref. It then
 * calls into Java virtually or non-virtually, depending on whether the instance is exactly this
 * type. Each member is also paired with an n_ method and a lazily built delegate, so Java can call
 * back into a managed override when a C# subclass exists. The only state shared across instances
 * is these static handles and delegates.
 */
using System;
using Android.Runtime;

namespace VALMEBEX.Video
{
	// Metadata.xml XPath class reference: path="/api/package[@name='fm.video']/class[@name='AndroidCapturer']"
	[global::Android.Runtime.RegisterAttribute ("fm/video/AndroidCapturer", DoNotGenerateAcw=true)]
	public partial class AndroidCapturer : global::Java.Lang.Object
	{
		/// <summary>
		/// Cached handle to the Java class, zero until class_ref first resolves it; it is shared by
		/// every instance and by every method-ID lookup below.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Every access goes through JNIEnv.FindClass with the cached handle passed by reference,
		/// so the lookup happens only while java_class_handle is still zero and the stored handle
		/// is returned afterwards.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("fm/video/AndroidCapturer", ref java_class_handle);
			}
		}

		/// <summary>
		/// The Java.Lang.Object base uses ThresholdClass and ThresholdType to tell calls on an
		/// exact AndroidCapturer apart from calls on a managed subclass; each member below compares
		/// GetType() with ThresholdType and, for a subclass, calls into ThresholdClass
		/// non-virtually.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// The Type compared with GetType() in every member; a managed subclass yields a different
		/// Type and so takes the non-virtual branch.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (AndroidCapturer); }
		}

		/// <summary>
		/// Wraps an existing Java object rather than creating one; transfer says whether this
		/// wrapper takes over the JNI reference in javaReference, as with TransferLocalRef for a
		/// fresh local reference, or leaves it with the caller.
		/// </summary>
		protected AndroidCapturer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor_Landroid_content_Context_Lfm_video_Scale_Landroid_view_TextureView_;

		/// <summary>
		/// Delegate for Java-to-C# calls of getCamera, built on first request and then reused; the
		/// Register attribute on Camera names GetGetCameraHandler as the method that supplies it.
		/// </summary>
		static Delegate cb_getCamera;
#pragma warning disable 0169
		static Delegate GetGetCameraHandler ()
		{
			// JNINativeWrapper.CreateDelegate wraps n_GetCamera so it can be bound as a JNI native
			// method; the Func shape (env, this) returning an object handle must match what JNI
			// passes for a no-argument method returning an object.
			if (cb_getCamera == null)
				cb_getCamera = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetCamera);
			return cb_getCamera;
		}

		/// <summary>
		/// Entry point when Java code calls getCamera on an object backed by a managed subclass: it
		/// finds the C# peer and reads its possibly overridden Camera.
		/// </summary>
		static IntPtr n_GetCamera (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because native__this belongs to the JNI call frame, so the wrapper
			// must not release it.
			AndroidCapturer __this = global::Java.Lang.Object.GetObject<AndroidCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Java expects a reference it can hold, so a new local reference to the returned
			// camera is handed back rather than the wrapper's own handle.
			return JNIEnv.ToLocalJniHandle ( __this.Camera);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for getCamera, zero until the first Camera read on an exact AndroidCapturer
		/// fills it.
		/// </summary>
		static IntPtr id_getCamera;
		public virtual unsafe global::Android.Hardware.Camera Camera {
			// Metadata.xml XPath method reference: path="/api/package[@name='fm.video']/class[@name='AndroidCapturer']/method[@name='getCamera' and count(parameter)=0]"
			[Register ("getCamera", "()Landroid/hardware/Camera;", "GetGetCameraHandler")]
			get {
				// A method ID stays valid while its class is loaded, so looking it up once against
				// class_ref serves every later read on any instance.
				if (id_getCamera == IntPtr.Zero)
					id_getCamera = JNIEnv.GetMethodID (class_ref, "getCamera", "()Landroid/hardware/Camera;");
				try {

					// Example of the non-virtual path: a C# class that overrides Camera and calls
					// base.Camera has a GetType() other than AndroidCapturer. A virtual JNI call
					// would resolve to its Java subclass's getCamera, re-enter n_GetCamera and the
					// override, and loop, so the base Java method is called directly instead. That
					// branch looks up the method ID on every call rather than caching it.
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<global::Android.Hardware.Camera> (JNIEnv.CallObjectMethod (Handle, id_getCamera), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<global::Android.Hardware.Camera> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCamera", "()Landroid/hardware/Camera;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

	
		/// <summary>
		/// Same callback scheme as the Camera handler, here for the int getter
		/// getDesiredDeviceNumber with JNI signature ()I.
		/// </summary>
		static Delegate cb_getDesiredDeviceNumber;
#pragma warning disable 0169
		static Delegate GetGetDesiredDeviceNumberHandler ()
		{
			if (cb_getDesiredDeviceNumber == null)
				cb_getDesiredDeviceNumber = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetDesiredDeviceNumber);
			return cb_getDesiredDeviceNumber;
		}

		/// <summary>
		/// Returns the managed DesiredDeviceNumber straight to Java; an int needs no reference
		/// conversion.
		/// </summary>
		static int n_GetDesiredDeviceNumber (IntPtr jnienv, IntPtr native__this)
		{
			AndroidCapturer __this = global::Java.Lang.Object.GetObject<AndroidCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.DesiredDeviceNumber;
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate for Java calls of setDesiredDeviceNumber(int), created once and reused; its
		/// Action shape returns nothing, matching (I)V.
		/// </summary>
		static Delegate cb_setDesiredDeviceNumber_I;
#pragma warning disable 0169
		static Delegate GetSetDesiredDeviceNumber_IHandler ()
		{
			if (cb_setDesiredDeviceNumber_I == null)
				cb_setDesiredDeviceNumber_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetDesiredDeviceNumber_I);
			return cb_setDesiredDeviceNumber_I;
		}

		/// <summary>
		/// Forwards the int that Java passed as p0 to the managed DesiredDeviceNumber setter, which
		/// may be a subclass override.
		/// </summary>
		static void n_SetDesiredDeviceNumber_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			AndroidCapturer __this = global::Java.Lang.Object.GetObject<AndroidCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.DesiredDeviceNumber = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Getter and setter keep separate cached IDs; the setter's field is passed by reference to
		/// CallSetter.
		/// </summary>
		static IntPtr id_getDesiredDeviceNumber;
		static IntPtr id_setDesiredDeviceNumber_I;
		/// <summary>
		/// Read and written through Java getDesiredDeviceNumber and setDesiredDeviceNumber; this
		/// wrapper keeps no copy, so each read returns whatever the Java object holds at that
		/// moment.
		/// </summary>
		public virtual unsafe int DesiredDeviceNumber {
			// Metadata.xml XPath method reference: path="/api/package[@name='fm.video']/class[@name='AndroidCapturer']/method[@name='getDesiredDeviceNumber' and count(parameter)=0]"
			[Register ("getDesiredDeviceNumber", "()I", "GetGetDesiredDeviceNumberHandler")]
			get {
				if (id_getDesiredDeviceNumber == IntPtr.Zero)
					id_getDesiredDeviceNumber = JNIEnv.GetMethodID (class_ref, "getDesiredDeviceNumber", "()I");
				try {

					// Same exact-type test as in Camera; CallIntMethod returns the Java int
					// unchanged.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod (Handle, id_getDesiredDeviceNumber);
					else
						return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDesiredDeviceNumber", "()I"));
				} finally {
				}
			}
			// The setter passes its Java name, the (I)V signature, the value wrapped in a JValue
			// and the cached ID field by reference to CallSetter.
			[Register ("setDesiredDeviceNumber", "(I)V", "GetSetDesiredDeviceNumber_IHandler")]
			set { CallSetter (ref id_setDesiredDeviceNumber_I, "setDesiredDeviceNumber", "(I)V", new JValue (value)); }
		}

	
		/// <summary>
		/// Callback delegate for Java calls of getDesiredFrameRate, following the pattern of the
		/// device-number getter.
		/// </summary>
		static Delegate cb_getDesiredFrameRate;
#pragma warning disable 0169
		static Delegate GetGetDesiredFrameRateHandler ()
		{
			if (cb_getDesiredFrameRate == null)
				cb_getDesiredFrameRate = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetDesiredFrameRate);
			return cb_getDesiredFrameRate;
		}

		static int n_GetDesiredFrameRate (IntPtr jnienv, IntPtr native__this)
		{
			AndroidCapturer __this = global::Java.Lang.Object.GetObject<AndroidCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.DesiredFrameRate;
		}
#pragma warning restore 0169

		static Delegate cb_setDesiredFrameRate_I;
#pragma warning disable 0169
		static Delegate GetSetDesiredFrameRate_IHandler ()
		{
			if (cb_setDesiredFrameRate_I == null)
				cb_setDesiredFrameRate_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetDesiredFrameRate_I);
			return cb_setDesiredFrameRate_I;
		}

		/// <summary>
		/// Forwards a frame rate set from Java to the managed setter; no range check happens here,
		/// so any int, including zero or a negative number, passes through.
		/// </summary>
		static void n_SetDesiredFrameRate_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			AndroidCapturer __this = global::Java.Lang.Object.GetObject<AndroidCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.DesiredFrameRate = p0;
		}
#pragma warning restore 0169

		static IntPtr id_getDesiredFrameRate;
		static IntPtr id_setDesiredFrameRate_I;
		/// <summary>
		/// Int frame-rate setting stored in the Java object; both accessors cross JNI on every
		/// access.
		/// </summary>
		public virtual unsafe int DesiredFrameRate {
			// Metadata.xml XPath method reference: path="/api/package[@name='fm.video']/class[@name='AndroidCapturer']/method[@name='getDesiredFrameRate' and count(parameter)=0]"
			[Register ("getDesiredFrameRate", "()I", "GetGetDesiredFrameRateHandler")]
			get {
				if (id_getDesiredFrameRate == IntPtr.Zero)
					id_getDesiredFrameRate = JNIEnv.GetMethodID (class_ref, "getDesiredFrameRate", "()I");
				try {

					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod (Handle, id_getDesiredFrameRate);
					else
						return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDesiredFrameRate", "()I"));
				} finally {
				}
			}
			// The setter's ID is cached in id_setDesiredFrameRate_I, separate from the getter's.
			[Register ("setDesiredFrameRate", "(I)V", "GetSetDesiredFrameRate_IHandler")]
			set { CallSetter (ref id_setDesiredFrameRate_I, "setDesiredFrameRate", "(I)V", new JValue (value)); }
		}

	
		/// <summary>
		/// DesiredHeight and DesiredWidth repeat the frame-rate pattern with their own delegates
		/// and ID fields; changing a Java signature means updating the Register string, the
		/// GetMethodID strings and the delegate type together.
		/// </summary>
		static Delegate cb_getDesiredHeight;
#pragma warning disable 0169
		static Delegate GetGetDesiredHeightHandler ()
		{
			if (cb_getDesiredHeight == null)
				cb_getDesiredHeight = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetDesiredHeight);
			return cb_getDesiredHeight;
		}

		static int n_GetDesiredHeight (IntPtr jnienv, IntPtr native__this)
		{
			AndroidCapturer __this = global::Java.Lang.Object.GetObject<AndroidCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.DesiredHeight;
		}
#pragma warning restore 0169

		static Delegate cb_setDesiredHeight_I;
#pragma warning disable 0169
		static Delegate GetSetDesiredHeight_IHandler ()
		{
			if (cb_setDesiredHeight_I == null)
				cb_setDesiredHeight_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetDesiredHeight_I);
			return cb_setDesiredHeight_I;
		}

		static void n_SetDesiredHeight_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			AndroidCapturer __this = global::Java.Lang.Object.GetObject<AndroidCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.DesiredHeight = p0;
		}
#pragma warning restore 0169

		static IntPtr id_getDesiredHeight;
		static IntPtr id_setDesiredHeight_I;
		/// <summary>
		/// Int height setting; like the other Desired values, it is stored in the Java object, not
		/// in this wrapper.
		/// </summary>
		public virtual unsafe int DesiredHeight {
			// Metadata.xml XPath method reference: path="/api/package[@name='fm.video']/class[@name='AndroidCapturer']/method[@name='getDesiredHeight' and count(parameter)=0]"
			[Register ("getDesiredHeight", "()I", "GetGetDesiredHeightHandler")]
			get {
				if (id_getDesiredHeight == IntPtr.Zero)
					id_getDesiredHeight = JNIEnv.GetMethodID (class_ref, "getDesiredHeight", "()I");
				try {

					// For a managed subclass, the getDesiredHeight ID is fetched from
					// ThresholdClass here rather than reused from id_getDesiredHeight.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod (Handle, id_getDesiredHeight);
					else
						return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDesiredHeight", "()I"));
				} finally {
				}
			}
			[Register ("setDesiredHeight", "(I)V", "GetSetDesiredHeight_IHandler")]
			set { CallSetter (ref id_setDesiredHeight_I, "setDesiredHeight", "(I)V", new JValue (value)); }
		}

	
		static Delegate cb_getDesiredWidth;
#pragma warning disable 0169
		static Delegate GetGetDesiredWidthHandler ()
		{
			if (cb_getDesiredWidth == null)
				cb_getDesiredWidth = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetDesiredWidth);
			return cb_getDesiredWidth;
		}

		static int n_GetDesiredWidth (IntPtr jnienv, IntPtr native__this)
		{
			AndroidCapturer __this = global::Java.Lang.Object.GetObject<AndroidCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.DesiredWidth;
		}
#pragma warning restore 0169

		static Delegate cb_setDesiredWidth_I;
#pragma warning disable 0169
		static Delegate GetSetDesiredWidth_IHandler ()
		{
			if (cb_setDesiredWidth_I == null)
				cb_setDesiredWidth_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetDesiredWidth_I);
			return cb_setDesiredWidth_I;
		}

		static void n_SetDesiredWidth_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			AndroidCapturer __this = global::Java.Lang.Object.GetObject<AndroidCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.DesiredWidth = p0;
		}
#pragma warning restore 0169

		static IntPtr id_getDesiredWidth;
		static IntPtr id_setDesiredWidth_I;
		/// <summary>
		/// Int width setting, paired with DesiredHeight; nothing in this wrapper checks the two
		/// values against each other.
		/// </summary>
		public virtual unsafe int DesiredWidth {
			// Metadata.xml XPath method reference: path="/api/package[@name='fm.video']/class[@name='AndroidCapturer']/method[@name='getDesiredWidth' and count(parameter)=0]"
			[Register ("getDesiredWidth", "()I", "GetGetDesiredWidthHandler")]
			get {
				if (id_getDesiredWidth == IntPtr.Zero)
					id_getDesiredWidth = JNIEnv.GetMethodID (class_ref, "getDesiredWidth", "()I");
				try {

					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod (Handle, id_getDesiredWidth);
					else
						return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDesiredWidth", "()I"));
				} finally {
				}
			}
			[Register ("setDesiredWidth", "(I)V", "GetSetDesiredWidth_IHandler")]
			set { CallSetter (ref id_setDesiredWidth_I, "setDesiredWidth", "(I)V", new JValue (value)); }
		}

	
		/// <summary>
		/// DeviceNumber has no setter in this wrapper, so only a getter delegate is kept.
		/// </summary>
		static Delegate cb_getDeviceNumber;
#pragma warning disable 0169
		static Delegate GetGetDeviceNumberHandler ()
		{
			if (cb_getDeviceNumber == null)
				cb_getDeviceNumber = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetDeviceNumber);
			return cb_getDeviceNumber;
		}

		static int n_GetDeviceNumber (IntPtr jnienv, IntPtr native__this)
		{
			AndroidCapturer __this = global::Java.Lang.Object.GetObject<AndroidCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.DeviceNumber;
		}
#pragma warning restore 0169

		static IntPtr id_getDeviceNumber;
		/// <summary>
		/// Read-only int from Java getDeviceNumber, separate from the settable DesiredDeviceNumber;
		/// this class does not relate the two values.
		/// </summary>
		public virtual unsafe int DeviceNumber {
			// Metadata.xml XPath method reference: path="/api/package[@name='fm.video']/class[@name='AndroidCapturer']/method[@name='getDeviceNumber' and count(parameter)=0]"
			[Register ("getDeviceNumber", "()I", "GetGetDeviceNumberHandler")]
			get {
				if (id_getDeviceNumber == IntPtr.Zero)
					id_getDeviceNumber = JNIEnv.GetMethodID (class_ref, "getDeviceNumber", "()I");
				try {

					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod (Handle, id_getDeviceNumber);
					else
						return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDeviceNumber", "()I"));
				} finally {
				}
			}
		}

	
		/// <summary>
		/// Getter-only callback for getFrontDeviceNumber, with the same shape as the DeviceNumber
		/// one.
		/// </summary>
		static Delegate cb_getFrontDeviceNumber;
#pragma warning disable 0169
		static Delegate GetGetFrontDeviceNumberHandler ()
		{
			if (cb_getFrontDeviceNumber == null)
				cb_getFrontDeviceNumber = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetFrontDeviceNumber);
			return cb_getFrontDeviceNumber;
		}

		static int n_GetFrontDeviceNumber (IntPtr jnienv, IntPtr native__this)
		{
			AndroidCapturer __this = global::Java.Lang.Object.GetObject<AndroidCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.FrontDeviceNumber;
		}
#pragma warning restore 0169

		static IntPtr id_getFrontDeviceNumber;
		/// <summary>
		/// Read-only int from Java getFrontDeviceNumber; RearDeviceNumber below is its getter-only
		/// counterpart.
		/// </summary>
		public virtual unsafe int FrontDeviceNumber {
			// Metadata.xml XPath method reference: path="/api/package[@name='fm.video']/class[@name='AndroidCapturer']/method[@name='getFrontDeviceNumber' and count(parameter)=0]"
			[Register ("getFrontDeviceNumber", "()I", "GetGetFrontDeviceNumberHandler")]
			get {
				if (id_getFrontDeviceNumber == IntPtr.Zero)
					id_getFrontDeviceNumber = JNIEnv.GetMethodID (class_ref, "getFrontDeviceNumber", "()I");
				try {

					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod (Handle, id_getFrontDeviceNumber);
					else
						return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getFrontDeviceNumber", "()I"));
				} finally {
				}
			}
		}

	
		/// <summary>
		/// Boolean callbacks use Func&lt;IntPtr, IntPtr, bool&gt;, matching the Z return code in
		/// ()Z.
		/// </summary>
		static Delegate cb_getIsMuted;
#pragma warning disable 0169
		static Delegate GetGetIsMutedHandler ()
		{
			if (cb_getIsMuted == null)
				cb_getIsMuted = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_GetIsMuted);
			return cb_getIsMuted;
		}

		static bool n_GetIsMuted (IntPtr jnienv, IntPtr native__this)
		{
			AndroidCapturer __this = global::Java.Lang.Object.GetObject<AndroidCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsMuted;
		}
#pragma warning restore 0169

		/// <summary>
		/// Setter delegate for setIsMuted(boolean), with JNI signature (Z)V.
		/// </summary>
		static Delegate cb_setIsMuted_Z;
#pragma warning disable 0169
		static Delegate GetSetIsMuted_ZHandler ()
		{
			if (cb_setIsMuted_Z == null)
				cb_setIsMuted_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetIsMuted_Z);
			return cb_setIsMuted_Z;
		}

		static void n_SetIsMuted_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			AndroidCapturer __this = global::Java.Lang.Object.GetObject<AndroidCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.IsMuted = p0;
		}
#pragma warning restore 0169

		static IntPtr id_getIsMuted;
		static IntPtr id_setIsMuted_Z;
		/// <summary>
		/// Boolean flag held by the Java object; CallBooleanMethod and the JValue(bool) in the
		/// setter carry it across JNI.
		/// </summary>
		public virtual unsafe bool IsMuted {
			// Metadata.xml XPath method reference: path="/api/package[@name='fm.video']/class[@name='AndroidCapturer']/method[@name='getIsMuted' and count(parameter)=0]"
			[Register ("getIsMuted", "()Z", "GetGetIsMutedHandler")]
			get {
				if (id_getIsMuted == IntPtr.Zero)
					id_getIsMuted = JNIEnv.GetMethodID (class_ref, "getIsMuted", "()Z");
				try {

					if (GetType () == ThresholdType)
						return JNIEnv.CallBooleanMethod (Handle, id_getIsMuted);
					else
						return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getIsMuted", "()Z"));
				} finally {
				}
			}
			[Register ("setIsMuted", "(Z)V", "GetSetIsMuted_ZHandler")]
			set { CallSetter (ref id_setIsMuted_Z, "setIsMuted", "(Z)V", new JValue (value)); }
		}

	
		/// <summary>
		/// IsPreviewMuted repeats the IsMuted pattern with its own delegates and IDs; this wrapper
		/// treats the two flags independently.
		/// </summary>
		static Delegate cb_getIsPreviewMuted;
#pragma warning disable 0169
		static Delegate GetGetIsPreviewMutedHandler ()
		{
			if (cb_getIsPreviewMuted == null)
				cb_getIsPreviewMuted = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_GetIsPreviewMuted);
			return cb_getIsPreviewMuted;
		}

		static bool n_GetIsPreviewMuted (IntPtr jnienv, IntPtr native__this)
		{
			AndroidCapturer __this = global::Java.Lang.Object.GetObject<AndroidCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsPreviewMuted;
		}
#pragma warning restore 0169

		static Delegate cb_setIsPreviewMuted_Z;
#pragma warning disable 0169
		static Delegate GetSetIsPreviewMuted_ZHandler ()
		{
			if (cb_setIsPreviewMuted_Z == null)
				cb_setIsPreviewMuted_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetIsPreviewMuted_Z);
			return cb_setIsPreviewMuted_Z;
		}

		static void n_SetIsPreviewMuted_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			AndroidCapturer __this = global::Java.Lang.Object.GetObject<AndroidCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.IsPreviewMuted = p0;
		}
#pragma warning restore 0169

		static IntPtr id_getIsPreviewMuted;
		static IntPtr id_setIsPreviewMuted_Z;
		/// <summary>
		/// A separate Java flag from IsMuted, read with getIsPreviewMuted and written with
		/// setIsPreviewMuted.
		/// </summary>
		public virtual unsafe bool IsPreviewMuted {
			// Metadata.xml XPath method reference: path="/api/package[@name='fm.video']/class[@name='AndroidCapturer']/method[@name='getIsPreviewMuted' and count(parameter)=0]"
			[Register ("getIsPreviewMuted", "()Z", "GetGetIsPreviewMutedHandler")]
			get {
				if (id_getIsPreviewMuted == IntPtr.Zero)
					id_getIsPreviewMuted = JNIEnv.GetMethodID (class_ref, "getIsPreviewMuted", "()Z");
				try {

					if (GetType () == ThresholdType)
						return JNIEnv.CallBooleanMethod (Handle, id_getIsPreviewMuted);
					else
						return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getIsPreviewMuted", "()Z"));
				} finally {
				}
			}
			[Register ("setIsPreviewMuted", "(Z)V", "GetSetIsPreviewMuted_ZHandler")]
			set { CallSetter (ref id_setIsPreviewMuted_Z, "setIsPreviewMuted", "(Z)V", new JValue (value)); }
		}

	
		/// <summary>
		/// Callback delegate for getLabel, whose result is a Java String rather than a primitive.
		/// </summary>
		static Delegate cb_getLabel;
#pragma warning disable 0169
		static Delegate GetGetLabelHandler ()
		{
			if (cb_getLabel == null)
				cb_getLabel = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLabel);
			return cb_getLabel;
		}

		static IntPtr n_GetLabel (IntPtr jnienv, IntPtr native__this)
		{
			AndroidCapturer __this = global::Java.Lang.Object.GetObject<AndroidCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// JNIEnv.NewString builds a new Java string from the managed Label and returns its
			// handle as the result Java receives.
			return JNIEnv.NewString ( __this.Label);
		}
#pragma warning restore 0169

		static IntPtr id_getLabel;
		/// <summary>
		/// String read from Java getLabel; each read converts the Java string again rather than
		/// caching it.
		/// </summary>
		public virtual unsafe string Label {
			// Metadata.xml XPath method reference: path="/api/package[@name='fm.video']/class[@name='AndroidCapturer']/method[@name='getLabel' and count(parameter)=0]"
			[Register ("getLabel", "()Ljava/lang/String;", "GetGetLabelHandler")]
			get {
				if (id_getLabel == IntPtr.Zero)
					id_getLabel = JNIEnv.GetMethodID (class_ref, "getLabel", "()Ljava/lang/String;");
				try {

					// TransferLocalRef lets GetString release the local reference returned by
					// CallObjectMethod once the text has been converted.
					if (GetType () == ThresholdType)
						return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getLabel), JniHandleOwnership.TransferLocalRef);
					else
						return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getLabel", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

	
		/// <summary>
		/// Callback delegate for getPreviewControl, which returns an object handle.
		/// </summary>
		static Delegate cb_getPreviewControl;
#pragma warning disable 0169
		static Delegate GetGetPreviewControlHandler ()
		{
			if (cb_getPreviewControl == null)
				cb_getPreviewControl = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPreviewControl);
			return cb_getPreviewControl;
		}

		static IntPtr n_GetPreviewControl (IntPtr jnienv, IntPtr native__this)
		{
			AndroidCapturer __this = global::Java.Lang.Object.GetObject<AndroidCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// As with Camera, a new local reference is made for Java from the managed
			// PreviewControl.
			return JNIEnv.ToLocalJniHandle ( __this.PreviewControl);
		}
#pragma warning restore 0169

		static IntPtr id_getPreviewControl;
		/// <summary>
		/// Typed only as java.lang.Object by its JNI signature, so callers must cast it to a
		/// concrete type themselves.
		/// </summary>
		public virtual unsafe global::Java.Lang.Object PreviewControl {
			// Metadata.xml XPath method reference: path="/api/package[@name='fm.video']/class[@name='AndroidCapturer']/method[@name='getPreviewControl' and count(parameter)=0]"
			[Register ("getPreviewControl", "()Ljava/lang/Object;", "GetGetPreviewControlHandler")]
			get {
				if (id_getPreviewControl == IntPtr.Zero)
					id_getPreviewControl = JNIEnv.GetMethodID (class_ref, "getPreviewControl", "()Ljava/lang/Object;");
				try {

					// GetObject with TransferLocalRef takes over the local reference returned by
					// the Java call.
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallObjectMethod (Handle, id_getPreviewControl), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getPreviewControl", "()Ljava/lang/Object;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

	
		/// <summary>
		/// Getter-only callback for getRearDeviceNumber.
		/// </summary>
		static Delegate cb_getRearDeviceNumber;
#pragma warning disable 0169
		static Delegate GetGetRearDeviceNumberHandler ()
		{
			if (cb_getRearDeviceNumber == null)
				cb_getRearDeviceNumber = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetRearDeviceNumber);
			return cb_getRearDeviceNumber;
		}

		static int n_GetRearDeviceNumber (IntPtr jnienv, IntPtr native__this)
		{
			AndroidCapturer __this = global::Java.Lang.Object.GetObject<AndroidCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.RearDeviceNumber;
		}
#pragma warning restore 0169

		static IntPtr id_getRearDeviceNumber;
		public virtual unsafe int RearDeviceNumber {
			// Metadata.xml XPath method reference: path="/api/package[@name='fm.video']/class[@name='AndroidCapturer']/method[@name='getRearDeviceNumber' and count(parameter)=0]"
			[Register ("getRearDeviceNumber", "()I", "GetGetRearDeviceNumberHandler")]
			get {
				if (id_getRearDeviceNumber == IntPtr.Zero)
					id_getRearDeviceNumber = JNIEnv.GetMethodID (class_ref, "getRearDeviceNumber", "()I");
				try {

					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod (Handle, id_getRearDeviceNumber);
					else
						return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getRearDeviceNumber", "()I"));
				} finally {
				}
			}
		}

	
		/// <summary>
		/// Callback delegate for Java calls of destroy(); it is an Action because the method
		/// returns void.
		/// </summary>
		static Delegate cb_destroy;
#pragma warning disable 0169
		static Delegate GetDestroyHandler ()
		{
			if (cb_destroy == null)
				cb_destroy = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Destroy);
			return cb_destroy;
		}

		/// <summary>
		/// Runs the managed Destroy, which a subclass may override, when Java calls destroy on a
		/// managed-subclass instance.
		/// </summary>
		static void n_Destroy (IntPtr jnienv, IntPtr native__this)
		{
			AndroidCapturer __this = global::Java.Lang.Object.GetObject<AndroidCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Destroy ();
		}
#pragma warning restore 0169

		static IntPtr id_destroy;
		// Metadata.xml XPath method reference: path="/api/package[@name='fm.video']/class[@name='AndroidCapturer']/method[@name='destroy' and count(parameter)=0]"
		[Register ("destroy", "()V", "GetDestroyHandler")]
		public virtual unsafe void Destroy ()
		{
			if (id_destroy == IntPtr.Zero)
				id_destroy = JNIEnv.GetMethodID (class_ref, "destroy", "()V");
			try {
				// Destroy returns nothing, so both branches only invoke Java destroy and have no
				// result to convert.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_destroy);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "destroy", "()V"));
			} finally {
			}
		}

		/// <summary>
		/// Callback delegate for getDeviceNames, whose result is a Java String array.
		/// </summary>
		static Delegate cb_getDeviceNames;
#pragma warning disable 0169
		static Delegate GetGetDeviceNamesHandler ()
		{
			if (cb_getDeviceNames == null)
				cb_getDeviceNames = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDeviceNames);
			return cb_getDeviceNames;
		}

		static IntPtr n_GetDeviceNames (IntPtr jnienv, IntPtr native__this)
		{
			AndroidCapturer __this = global::Java.Lang.Object.GetObject<AndroidCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// JNIEnv.NewArray turns the managed string[] into a Java array and returns its handle
			// to the Java caller.
			return JNIEnv.NewArray ( __this.GetDeviceNames ());
		}
#pragma warning restore 0169

		/// <summary>
		/// ID cache for getDeviceNames, with signature ()[Ljava/lang/String;.
		/// </summary>
		static IntPtr id_getDeviceNames;
		// Metadata.xml XPath method reference: path="/api/package[@name='fm.video']/class[@name='AndroidCapturer']/method[@name='getDeviceNames' and count(parameter)=0]"
		[Register ("getDeviceNames", "()[Ljava/lang/String;", "GetGetDeviceNamesHandler")]
		public virtual unsafe string[] GetDeviceNames ()
		{
			if (id_getDeviceNames == IntPtr.Zero)
				id_getDeviceNames = JNIEnv.GetMethodID (class_ref, "getDeviceNames", "()[Ljava/lang/String;");
			try {
				// GetArray converts the returned Java String[] into a managed string[] with
				// element type typeof(string); TransferLocalRef releases the local reference
				// afterwards.
				if (GetType () == ThresholdType)
					return (string[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod (Handle, id_getDeviceNames), JniHandleOwnership.TransferLocalRef, typeof (string));
				else
					return (string[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDeviceNames", "()[Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef, typeof (string));
			} finally {
			}
		}

		/// <summary>
		/// Callback delegate for Java calls of initialize with one fm/video/CaptureEvent argument.
		/// </summary>
		static Delegate cb_initialize_Lfm_video_CaptureEvent_;
#pragma warning disable 0169
		static Delegate GetInitialize_Lfm_video_CaptureEvent_Handler ()
		{
			if (cb_initialize_Lfm_video_CaptureEvent_ == null)
				cb_initialize_Lfm_video_CaptureEvent_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Initialize_Lfm_video_CaptureEvent_);
			return cb_initialize_Lfm_video_CaptureEvent_;
		}

		static void n_Initialize_Lfm_video_CaptureEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			AndroidCapturer __this = global::Java.Lang.Object.GetObject<AndroidCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The argument arrives as a raw handle and is wrapped as ICaptureEvent with
			// DoNotTransfer, since the reference belongs to the JNI caller; it is then passed to
			// the managed Initialize.
			ICaptureEvent p0 = global::Java.Lang.Object.GetObject<ICaptureEvent> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Initialize (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// ID field for Java initialize(CaptureEvent), named like the other ID caches.
		/// </summary>
		static IntPtr id_initialize_Lfm_video_CaptureEvent_;

		/// <summary>
		/// Callback delegate for setRotation(Display), which returns a boolean; Func&lt;IntPtr,
		/// IntPtr, IntPtr, bool&gt; takes env, this and the Display handle.
		/// </summary>
		static Delegate cb_setRotation_Landroid_view_Display_;
#pragma warning disable 0169
		static Delegate GetSetRotation_Landroid_view_Display_Handler ()
		{
			if (cb_setRotation_Landroid_view_Display_ == null)
				cb_setRotation_Landroid_view_Display_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_SetRotation_Landroid_view_Display_);
			return cb_setRotation_Landroid_view_Display_;
		}

		static bool n_SetRotation_Landroid_view_Display_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			AndroidCapturer __this = global::Java.Lang.Object.GetObject<AndroidCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Display handle is wrapped with DoNotTransfer, like the other incoming
			// references.
			global::Android.Views.Display p0 = global::Java.Lang.Object.GetObject<global::Android.Views.Display> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The managed SetRotation result is returned to Java unchanged as the boolean result.
			bool __ret = __this.SetRotation (p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// ID field for setRotation(Display).
		/// </summary>
		static IntPtr id_setRotation_Landroid_view_Display_;

		/// <summary>
		/// Callback delegate for Java start(), which returns a boolean.
		/// </summary>
		static Delegate cb_start;
#pragma warning disable 0169
		static Delegate GetStartHandler ()
		{
			if (cb_start == null)
				cb_start = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_Start);
			return cb_start;
		}

		static bool n_Start (IntPtr jnienv, IntPtr native__this)
		{
			AndroidCapturer __this = global::Java.Lang.Object.GetObject<AndroidCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Start ();
		}
#pragma warning restore 0169

		static IntPtr id_start;
		// Metadata.xml XPath method reference: path="/api/package[@name='fm.video']/class[@name='AndroidCapturer']/method[@name='start' and count(parameter)=0]"
		[Register ("start", "()Z", "GetStartHandler")]
		public virtual unsafe bool Start ()
		{
			if (id_start == IntPtr.Zero)
				id_start = JNIEnv.GetMethodID (class_ref, "start", "()Z");
			try {
				// Returns the Java start result; this wrapper keeps no state of its own, so
				// calling Start twice calls Java start twice.
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_start);
				else
					return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "start", "()Z"));
			} finally {
			}
		}

		/// <summary>
		/// Callback delegate for Java stop().
		/// </summary>
		static Delegate cb_stop;
#pragma warning disable 0169
		static Delegate GetStopHandler ()
		{
			if (cb_stop == null)
				cb_stop = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Stop);
			return cb_stop;
		}

		static void n_Stop (IntPtr jnienv, IntPtr native__this)
		{
			AndroidCapturer __this = global::Java.Lang.Object.GetObject<AndroidCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Calls the managed Stop, possibly a subclass override, on behalf of Java callers.
			__this.Stop ();
		}
#pragma warning restore 0169

		static IntPtr id_stop;
		// Metadata.xml XPath method reference: path="/api/package[@name='fm.video']/class[@name='AndroidCapturer']/method[@name='stop' and count(parameter)=0]"
		[Register ("stop", "()V", "GetStopHandler")]
		public virtual unsafe void Stop ()
		{
			if (id_stop == IntPtr.Zero)
				id_stop = JNIEnv.GetMethodID (class_ref, "stop", "()V");
			try {
				// Same exact-type dispatch as Start; nothing in this wrapper records whether
				// capture is running, so the order of Start, Stop and Destroy is left to the Java
				// object.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_stop);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "stop", "()V"));
			} finally {
			}
		}
	}
}
