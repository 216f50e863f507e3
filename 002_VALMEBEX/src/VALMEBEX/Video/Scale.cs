/*
 * Wraps the Java enum fm/video/Scale, whose constants Contain, Cover and Stretch are read as
 * static fields through JNI. Each constant getter looks up its field ID once, then fetches the
 * field on every access and maps the returned reference to a managed Scale. Instances come only
 * from Java, because the wrapping constructor is internal.
 */
using System;
using Android.Runtime;

namespace VALMEBEX.Video {
	/// <java-name>
	/// fm/video/Scale
	/// </java-name>
	[global::Android.Runtime.Register ("fm/video/Scale", DoNotGenerateAcw=true)]
	public sealed class Scale : global::Java.Lang.Enum {

		static IntPtr Contain_jfieldId;

		/// <java-name>
		/// Contain
		/// </java-name>
		[Register ("Contain")]
		public static VALMEBEX.Video.Scale Contain {
			get {
				// The field ID is cached on first access, but the field is read again each time;
				// TransferLocalRef hands the returned local reference to the wrapper that
				// GetObject produces.
				if (Contain_jfieldId == IntPtr.Zero)
					Contain_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Contain", "Lfm/video/Scale;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, Contain_jfieldId);
				return global::Java.Lang.Object.GetObject<VALMEBEX.Video.Scale> (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr Cover_jfieldId;

		/// <java-name>
		/// Cover
		/// </java-name>
		[Register ("Cover")]
		public static VALMEBEX.Video.Scale Cover {
			get {
				// Same lookup and read as Contain, for the Cover constant.
				if (Cover_jfieldId == IntPtr.Zero)
					Cover_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Cover", "Lfm/video/Scale;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, Cover_jfieldId);
				return global::Java.Lang.Object.GetObject<VALMEBEX.Video.Scale> (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr Stretch_jfieldId;

		/// <java-name>
		/// Stretch
		/// </java-name>
		[Register ("Stretch")]
		public static VALMEBEX.Video.Scale Stretch {
			get {
				// Same lookup and read as Contain, for the Stretch constant.
				if (Stretch_jfieldId == IntPtr.Zero)
					Stretch_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Stretch", "Lfm/video/Scale;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, Stretch_jfieldId);
				return global::Java.Lang.Object.GetObject<VALMEBEX.Video.Scale> (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}

		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				// FindClass takes java_class_handle by reference, which lets it store the class
				// handle found on first use for later reads.
				return JNIEnv.FindClass ("fm/video/Scale", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (Scale); }
		}

		/// <summary>
		/// Internal, so managed code outside the assembly cannot create Scale values and gets them
		/// only from Java.
		/// </summary>
		internal Scale (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static IntPtr id_getAssignedValue;
		/// <java-name>
		/// getAssignedValue
		/// </java-name>
		public int AssignedValue {
			[Register ("getAssignedValue", "()I", "GetGetAssignedValueHandler")]
			get {
				// There is no non-virtual branch here: Scale is sealed, so its runtime type is
				// always Scale and a plain virtual call is enough.
				if (id_getAssignedValue == IntPtr.Zero)
					id_getAssignedValue = JNIEnv.GetMethodID (class_ref, "getAssignedValue", "()I");
				try {
					return JNIEnv.CallIntMethod (Handle, id_getAssignedValue);
				} finally {
				}
			}
		}

		static IntPtr id_getByAssignedValue_I;
		static IntPtr id_getScaledFrame_Lfm_video_Scale_IIII;
		static IntPtr id_valueOf_Ljava_lang_String_;
		/// <java-name>
		/// values
		/// </java-name>
		[Register ("values", "()[Lfm/video/Scale;", "")]
		public static VALMEBEX.Video.Scale[] Values ()
		{
			// Calls the static Java values() method and converts the returned array into Scale
			// wrappers; TransferLocalRef frees the array's local reference after conversion.
			if (id_values == IntPtr.Zero)
				id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lfm/video/Scale;");
			try {
				return (VALMEBEX.Video.Scale[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (VALMEBEX.Video.Scale));
			} finally {
			}
		}

		static IntPtr id_values;
	}
}
