/*
 * Exposes a Java state object that holds a width, a height and three byte buffers named y, u and
 * v, reading and writing each Java field directly through JNI. Each property resolves its field ID
 * on first use from the class reference and caches it in a static field shared by the getter and
 * setter, so whichever runs first does the lookup. The buffer properties convert between Java
 * references and managed ByteBuffer wrappers and handle local reference lifetimes, while the int
 * properties pass values straight through. Java calls a managed LoadBuffer override through
 * n_LoadBuffer_Lfm_video_Buffer_, whose delegate its handler getter creates once.
 */
using System;
using Android.Runtime;
using Java.Nio;

namespace VALMEBEX.Video
{
    [Register("fm/video/AndroidOpenGLState", DoNotGenerateAcw = true)]
    public partial class AndroidOpenGLState
        : Java.Lang.Object
    {
        /// <summary>
        /// A field ID of zero means it has not been looked up yet. Once set, a JNI field ID stays
        /// valid while the class is loaded, so it is kept for reuse.
        /// </summary>
        static IntPtr height_jfieldId;
        static IntPtr uBuffer_jfieldId;
        static IntPtr vBuffer_jfieldId;
        static IntPtr width_jfieldId;
        static IntPtr yBuffer_jfieldId;
        internal static IntPtr java_class_handle;
        static IntPtr id_ctor_Lfm_video_Buffer_;
        static Delegate cb_loadBuffer_Lfm_video_Buffer_;
        static IntPtr id_loadBuffer_Lfm_video_Buffer_;

        protected AndroidOpenGLState(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        [Register("height")]
        public int Height
        {
            get
            {
                if (height_jfieldId == IntPtr.Zero)
                {
                    // "I" is the JNI signature for a Java int field.
                    height_jfieldId = JNIEnv.GetFieldID(class_ref, "height", "I");
                }
                // Reads the current value from the Java object on every access. Nothing is cached
                // on the managed side, so changes made by Java code are seen at once.
                return JNIEnv.GetIntField(Handle, height_jfieldId);
            }
            set
            {
                if (height_jfieldId == IntPtr.Zero)
                {
                    height_jfieldId = JNIEnv.GetFieldID(class_ref, "height", "I");
                }
                try
                {
                    // Writes straight into the Java field with no range check, so zero or negative
                    // sizes are stored as given.
                    JNIEnv.SetField(Handle, height_jfieldId, value);
                }
                finally
                {
                }
            }
        }

        [Register("uBuffer")]
        public ByteBuffer UBuffer
        {
            get
            {
                if (uBuffer_jfieldId == IntPtr.Zero)
                {
                    // "Ljava/nio/ByteBuffer;" is the JNI signature for a field of type
                    // java.nio.ByteBuffer.
                    uBuffer_jfieldId = JNIEnv.GetFieldID(class_ref, "uBuffer", "Ljava/nio/ByteBuffer;");
                }
                IntPtr __ret = JNIEnv.GetObjectField(Handle, uBuffer_jfieldId);
                // TransferLocalRef hands the local reference from GetObjectField to the wrapper,
                // which releases it. Each read fetches the field anew, so a buffer that Java swaps
                // in is seen on the next read.
                return Java.Lang.Object.GetObject<ByteBuffer>(__ret, JniHandleOwnership.TransferLocalRef);
            }
            set
            {
                if (uBuffer_jfieldId == IntPtr.Zero)
                {
                    uBuffer_jfieldId = JNIEnv.GetFieldID(class_ref, "uBuffer", "Ljava/nio/ByteBuffer;");
                }
                // The managed buffer becomes a temporary local reference for the call. The Java
                // field keeps its own reference to the object, so the local one can be deleted in
                // finally even if SetField throws.
                IntPtr native_value = JNIEnv.ToLocalJniHandle(value);
                try
                {
                    JNIEnv.SetField(Handle, uBuffer_jfieldId, native_value);
                }
                finally
                {
                    JNIEnv.DeleteLocalRef(native_value);
                }
            }
        }

        [Register("vBuffer")]
        public ByteBuffer VBuffer
        {
            get
            {
                if (vBuffer_jfieldId == IntPtr.Zero)
                {
                    vBuffer_jfieldId = JNIEnv.GetFieldID(class_ref, "vBuffer", "Ljava/nio/ByteBuffer;");
                }
                IntPtr __ret = JNIEnv.GetObjectField(Handle, vBuffer_jfieldId);
                // Like UBuffer, this reads the field anew each time and lets the wrapper own the
                // returned local reference.
                return Java.Lang.Object.GetObject<ByteBuffer>(__ret, JniHandleOwnership.TransferLocalRef);
            }
            set
            {
                if (vBuffer_jfieldId == IntPtr.Zero)
                {
                    vBuffer_jfieldId = JNIEnv.GetFieldID(class_ref, "vBuffer", "Ljava/nio/ByteBuffer;");
                }
                // As in UBuffer, the local reference is needed only during SetField and is deleted
                // in finally afterwards.
                IntPtr native_value = JNIEnv.ToLocalJniHandle(value);
                try
                {
                    JNIEnv.SetField(Handle, vBuffer_jfieldId, native_value);
                }
                finally
                {
                    JNIEnv.DeleteLocalRef(native_value);
                }
            }
        }

        [Register("width")]
        public int Width
        {
            get
            {
                if (width_jfieldId == IntPtr.Zero)
                {
                    width_jfieldId = JNIEnv.GetFieldID(class_ref, "width", "I");
                }
                // Like Height, the value is read fresh from Java on every access.
                return JNIEnv.GetIntField(Handle, width_jfieldId);
            }
            set
            {
                if (width_jfieldId == IntPtr.Zero)
                {
                    width_jfieldId = JNIEnv.GetFieldID(class_ref, "width", "I");
                }
                try
                {
                    JNIEnv.SetField(Handle, width_jfieldId, value);
                }
                finally
                {
                }
            }
        }

        [Register("yBuffer")]
        public ByteBuffer YBuffer
        {
            get
            {
                if (yBuffer_jfieldId == IntPtr.Zero)
                {
                    yBuffer_jfieldId = JNIEnv.GetFieldID(class_ref, "yBuffer", "Ljava/nio/ByteBuffer;");
                }
                IntPtr __ret = JNIEnv.GetObjectField(Handle, yBuffer_jfieldId);
                return Java.Lang.Object.GetObject<ByteBuffer>(__ret, JniHandleOwnership.TransferLocalRef);
            }
            set
            {
                if (yBuffer_jfieldId == IntPtr.Zero)
                {
                    yBuffer_jfieldId = JNIEnv.GetFieldID(class_ref, "yBuffer", "Ljava/nio/ByteBuffer;");
                }
                // The same temporary local reference pattern as the other two buffers; the Java
                // field holds the lasting reference.
                IntPtr native_value = JNIEnv.ToLocalJniHandle(value);
                try
                {
                    JNIEnv.SetField(Handle, yBuffer_jfieldId, native_value);
                }
                finally
                {
                    JNIEnv.DeleteLocalRef(native_value);
                }
            }
        }

        internal static IntPtr class_ref
        {
            // FindClass resolves the class only while java_class_handle is zero, then reuses the
            // cached global handle. Every field lookup above depends on this value.
            get { return JNIEnv.FindClass("fm/video/AndroidOpenGLState", ref java_class_handle); }
        }

        protected override IntPtr ThresholdClass
        {
            get { return class_ref; }
        }

        protected override Type ThresholdType
        {
            get { return typeof(AndroidOpenGLState); }
        }

        static Delegate GetLoadBuffer_Lfm_video_Buffer_Handler()
        {
            if (cb_loadBuffer_Lfm_video_Buffer_ == null)
            {
                cb_loadBuffer_Lfm_video_Buffer_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_LoadBuffer_Lfm_video_Buffer_);
            }
            return cb_loadBuffer_Lfm_video_Buffer_;
        }

        /// <summary>
        /// Called from Java when loadBuffer runs on a managed override. The Buffer argument is
        /// wrapped without taking ownership and passed to LoadBuffer.
        /// </summary>
        static void n_LoadBuffer_Lfm_video_Buffer_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            AndroidOpenGLState __this = Java.Lang.Object.GetObject<AndroidOpenGLState>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            Buffer p0 = Java.Lang.Object.GetObject<Buffer>(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.LoadBuffer(p0);
        }
    }
}
