/*
 * Wraps the Java class fm/video/Plane, exposing its integer index, length and stride and its byte
 * data to managed code, and lets managed subclasses override them. Calls from managed code go to
 * Java through JNI method IDs, which are looked up the first time each member is used and kept in
 * static fields. Calls from Java to overridden members come back through the Get...Handler
 * getters. Those getters build and cache delegates to the n_ methods, which resolve the managed
 * peer of the Java object and invoke its managed property or method. The class handle is found
 * lazily through class_ref and kept in java_class_handle.
 */
using System;
using Android.Runtime;

namespace VALMEBEX.Video {
	/// <java-name>
	/// fm/video/Plane
	/// </java-name>
	[global::Android.Runtime.Register ("fm/video/Plane", DoNotGenerateAcw=true)]
	public partial class Plane : global::Java.Lang.Object {
		internal static IntPtr java_class_handle;
		/// <summary>
		/// FindClass takes java_class_handle by reference, which lets it store the handle found on
		/// first use for later reads.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("fm/video/Plane", ref java_class_handle);
			}
		}

		/// <summary>
		/// The getters below compare the runtime type with ThresholdType; when they differ, the
		/// object is a subclass and calls are made non-virtually on this class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (Plane); }
		}

		/// <summary>
		/// Wraps an already existing Java Plane; transfer states whether this wrapper takes
		/// ownership of javaReference.
		/// </summary>
		protected Plane (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Method ID of the Java no-argument constructor, looked up on the first construction of a
		/// plain Plane.
		/// </summary>
		static IntPtr id_ctor;
		/// <java-name>
		/// ()V
		/// </java-name>
		[Register (".ctor", "()V", "")]
		public Plane () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a handle is already set when the body runs, no second Java object is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// For a managed subclass, the Java object is created from the Java type mapped to
				// that subclass with the ()V signature, instead of from fm/video/Plane, so the
				// Java side can route overridden calls back to managed code.
				if (GetType () != typeof (Plane)) {
					// TransferLocalRef: the wrapper takes over the local reference returned by
					// StartCreateInstance.
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				// Plain Plane: caches the constructor ID, then allocates and initialises a
				// fm/video/Plane instance.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

		/// <summary>
		/// cb_getIndex serves calls from Java into managed code, and id_getIndex serves calls from
		/// managed code into Java.
		/// </summary>
		static Delegate cb_getIndex;
		static IntPtr id_getIndex;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate to n_GetIndex on first request and returns the cached one
		/// afterwards.
		/// </summary>
		static Delegate GetGetIndexHandler ()
		{
			if (cb_getIndex == null)
				cb_getIndex = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetIndex);
			return cb_getIndex;
		}

		/// <summary>
		/// Reached from Java for getIndex; the managed peer is resolved without taking ownership of
		/// native__this, and its Index is returned.
		/// </summary>
		static int n_GetIndex (IntPtr jnienv, IntPtr native__this)
		{
			VALMEBEX.Video.Plane __this = global::Java.Lang.Object.GetObject<VALMEBEX.Video.Plane> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Index;
		}
#pragma warning restore 0169

		static Delegate cb_setIndex_I;
#pragma warning disable 0169
		static Delegate GetSetIndex_IHandler ()
		{
			if (cb_setIndex_I == null)
				cb_setIndex_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetIndex_I);
			return cb_setIndex_I;
		}

		/// <summary>
		/// Reached from Java for setIndex; assigns p0 through the managed Index property of the
		/// peer.
		/// </summary>
		static void n_SetIndex_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			VALMEBEX.Video.Plane __this = global::Java.Lang.Object.GetObject<VALMEBEX.Video.Plane> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Index = p0;
		}
#pragma warning restore 0169

		static IntPtr id_setIndex_I;
		static Delegate cb_getLength;
		static IntPtr id_getLength;
#pragma warning disable 0169
		static Delegate GetGetLengthHandler ()
		{
			if (cb_getLength == null)
				cb_getLength = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetLength);
			return cb_getLength;
		}

		/// <summary>
		/// Reached from Java for getLength; returns the managed peer's Length.
		/// </summary>
		static int n_GetLength (IntPtr jnienv, IntPtr native__this)
		{
			VALMEBEX.Video.Plane __this = global::Java.Lang.Object.GetObject<VALMEBEX.Video.Plane> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Length;
		}
#pragma warning restore 0169

		static Delegate cb_setLength_I;
#pragma warning disable 0169
		static Delegate GetSetLength_IHandler ()
		{
			if (cb_setLength_I == null)
				cb_setLength_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetLength_I);
			return cb_setLength_I;
		}

		/// <summary>
		/// Reached from Java for setLength; assigns p0 to the managed peer's Length.
		/// </summary>
		static void n_SetLength_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			VALMEBEX.Video.Plane __this = global::Java.Lang.Object.GetObject<VALMEBEX.Video.Plane> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Length = p0;
		}
#pragma warning restore 0169

		static IntPtr id_setLength_I;
		static Delegate cb_getStride;
		static IntPtr id_getStride;
#pragma warning disable 0169
		static Delegate GetGetStrideHandler ()
		{
			if (cb_getStride == null)
				cb_getStride = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetStride);
			return cb_getStride;
		}

		/// <summary>
		/// Reached from Java for getStride; returns the managed peer's Stride.
		/// </summary>
		static int n_GetStride (IntPtr jnienv, IntPtr native__this)
		{
			VALMEBEX.Video.Plane __this = global::Java.Lang.Object.GetObject<VALMEBEX.Video.Plane> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Stride;
		}
#pragma warning restore 0169

		static Delegate cb_setStride_I;
#pragma warning disable 0169
		static Delegate GetSetStride_IHandler ()
		{
			if (cb_setStride_I == null)
				cb_setStride_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetStride_I);
			return cb_setStride_I;
		}

		/// <summary>
		/// Reached from Java for setStride; assigns p0 to the managed peer's Stride.
		/// </summary>
		static void n_SetStride_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			VALMEBEX.Video.Plane __this = global::Java.Lang.Object.GetObject<VALMEBEX.Video.Plane> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Stride = p0;
		}
#pragma warning restore 0169

		static IntPtr id_setStride_I;
		/// <java-name>
		/// getIndex
		/// </java-name>
		public virtual int Index {
			[Register ("getIndex", "()I", "GetGetIndexHandler")]
			get {
				// The ID is looked up against fm/video/Plane only once. For an exact Plane a
				// normal virtual call is made. For a subclass the call is non-virtual on
				// ThresholdClass, so a managed override that calls base.Index reaches the Java
				// implementation rather than dispatching back into itself. In that branch the ID
				// is looked up on every call.
				if (id_getIndex == IntPtr.Zero)
					id_getIndex = JNIEnv.GetMethodID (class_ref, "getIndex", "()I");
				try {
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod (Handle, id_getIndex);
					else
						return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getIndex", "()I"));
				} finally {
				}
			}
			// CallSetter receives the ID cache field by reference, the Java method name and
			// signature, and the value wrapped as a JValue.
			[Register ("setIndex", "(I)V", "GetSetIndex_IHandler")]
			set { CallSetter (ref id_setIndex_I, "setIndex", "(I)V", new JValue (value)); }
		}

		/// <java-name>
		/// getLength
		/// </java-name>
		public virtual int Length {
			[Register ("getLength", "()I", "GetGetLengthHandler")]
			get {
				// Same lookup and virtual/non-virtual split as Index, for getLength.
				if (id_getLength == IntPtr.Zero)
					id_getLength = JNIEnv.GetMethodID (class_ref, "getLength", "()I");
				try {
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod (Handle, id_getLength);
					else
						return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getLength", "()I"));
				} finally {
				}
			}
			// Same setter path as Index, for setLength.
			[Register ("setLength", "(I)V", "GetSetLength_IHandler")]
			set { CallSetter (ref id_setLength_I, "setLength", "(I)V", new JValue (value)); }
		}

		/// <java-name>
		/// getStride
		/// </java-name>
		public virtual int Stride {
			[Register ("getStride", "()I", "GetGetStrideHandler")]
			get {
				// Same lookup and virtual/non-virtual split as Index, for getStride.
				if (id_getStride == IntPtr.Zero)
					id_getStride = JNIEnv.GetMethodID (class_ref, "getStride", "()I");
				try {
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod (Handle, id_getStride);
					else
						return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getStride", "()I"));
				} finally {
				}
			}
			// Same setter path as Index, for setStride.
			[Register ("setStride", "(I)V", "GetSetStride_IHandler")]
			set { CallSetter (ref id_setStride_I, "setStride", "(I)V", new JValue (value)); }
		}

		static Delegate cb_getData;
		static IntPtr id_getData;
#pragma warning disable 0169
		static Delegate GetGetDataHandler ()
		{
			if (cb_getData == null)
				cb_getData = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetData);
			return cb_getData;
		}

		/// <summary>
		/// Copies the managed result of GetData into a newly created Java byte array and returns
		/// that reference to the Java caller.
		/// </summary>
		static IntPtr n_GetData (IntPtr jnienv, IntPtr native__this)
		{
			VALMEBEX.Video.Plane __this = global::Java.Lang.Object.GetObject<VALMEBEX.Video.Plane> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewArray (__this.GetData ());
		}
#pragma warning restore 0169

		static Delegate cb_setData_arrayB;
#pragma warning disable 0169
		static Delegate GetSetData_arrayBHandler ()
		{
			if (cb_setData_arrayB == null)
				cb_setData_arrayB = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetData_arrayB);
			return cb_setData_arrayB;
		}

		/// <summary>
		/// GetArray copies the Java array into a managed one. After SetData runs, the managed
		/// contents are copied back, so changes the override made are visible in the caller's Java
		/// array. The copy-back is skipped when the argument was null.
		/// </summary>
		static void n_SetData_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			VALMEBEX.Video.Plane __this = global::Java.Lang.Object.GetObject<VALMEBEX.Video.Plane> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.SetData (p0);
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}
#pragma warning restore 0169

		static IntPtr id_setData_arrayB;
		/// <java-name>
		/// getData
		/// </java-name>
		[Register ("getData", "()[B", "GetGetDataHandler")]
		public virtual byte[] GetData ()
		{
			// Returns a managed copy of the Java array, and TransferLocalRef frees the array's
			// local reference after the copy. Writes to the returned array therefore stay on the
			// managed side. The virtual/non-virtual split is the same as for Index.
			if (id_getData == IntPtr.Zero)
				id_getData = JNIEnv.GetMethodID (class_ref, "getData", "()[B");
			try {
				if (GetType () == ThresholdType)
					return (byte[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod (Handle, id_getData), JniHandleOwnership.TransferLocalRef, typeof (byte));
				else
					return (byte[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getData", "()[B")), JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
			}
		}
	}
}
