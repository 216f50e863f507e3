/*
 * Exposes a Java GLSurfaceView subclass that also acts as its own GLSurfaceView renderer, so
 * managed subclasses can override its surface callbacks and a render method that takes a Buffer.
 * Java calls the static n_ methods when onSurfaceCreated, onSurfaceChanged or render reaches a
 * managed override. Each of these finds the managed peer, wraps the arguments without taking
 * ownership and forwards the call. The Get...Handler methods create each callback delegate on
 * first request and keep it in a static field. Two nested enum bindings, ATTRIB and UNIFORM,
 * expose Java enum constants, and each constant is read from a static Java field on every access.
 */
using System;
using Android.Opengl;
using Android.Runtime;

namespace VALMEBEX.Video
{
    [Register("fm/video/AndroidOpenGLView", DoNotGenerateAcw = true)]
    public partial class AndroidOpenGLView
        : GLSurfaceView, GLSurfaceView.IRenderer
    {
        /// <summary>
        /// Cached global reference to the view's Java class, set by the first read of class_ref;
        /// the nested enums keep their own separate handles.
        /// </summary>
        internal static IntPtr java_class_handle;
        static IntPtr id_ctor_Landroid_content_Context_Lfm_video_Scale_;
        static IntPtr id_onDrawFrame_Ljavax_microedition_khronos_opengles_GL10_;
        static Delegate cb_onSurfaceChanged_Ljavax_microedition_khronos_opengles_GL10_II;
        static IntPtr id_onSurfaceChanged_Ljavax_microedition_khronos_opengles_GL10_II;
        static Delegate cb_onSurfaceCreated_Ljavax_microedition_khronos_opengles_GL10_Ljavax_microedition_khronos_egl_EGLConfig_;
        static IntPtr id_onSurfaceCreated_Ljavax_microedition_khronos_opengles_GL10_Ljavax_microedition_khronos_egl_EGLConfig_;
        static Delegate cb_render_Lfm_video_Buffer_;
        static IntPtr id_render_Lfm_video_Buffer_;

        /// <summary>
        /// Wraps an existing Java view; transfer says whether the wrapper takes over the given
        /// reference.
        /// </summary>
        protected AndroidOpenGLView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        internal static IntPtr class_ref
        {
            // Resolves the view class once, then returns the cached handle from java_class_handle.
            get { return JNIEnv.FindClass("fm/video/AndroidOpenGLView", ref java_class_handle); }
        }

        protected override IntPtr ThresholdClass
        {
            get { return class_ref; }
        }

        /// <summary>
        /// Identifies exact instances of this class to the runtime, as distinct from managed
        /// subclasses of it.
        /// </summary>
        protected override Type ThresholdType
        {
            get { return typeof(AndroidOpenGLView); }
        }

        /// <summary>
        /// Supplied to the runtime when onSurfaceChanged is bound. The delegate is built once and
        /// held statically so that Java can keep calling it.
        /// </summary>
        static Delegate GetOnSurfaceChanged_Ljavax_microedition_khronos_opengles_GL10_IIHandler()
        {
            if (cb_onSurfaceChanged_Ljavax_microedition_khronos_opengles_GL10_II == null)
            {
                cb_onSurfaceChanged_Ljavax_microedition_khronos_opengles_GL10_II = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr, int, int>)n_OnSurfaceChanged_Ljavax_microedition_khronos_opengles_GL10_II);
            }
            return cb_onSurfaceChanged_Ljavax_microedition_khronos_opengles_GL10_II;
        }

        /// <summary>
        /// p1 and p2 are the width and height ints from GLSurfaceView.Renderer.onSurfaceChanged and
        /// are passed through unchanged; only the GL10 argument needs wrapping.
        /// </summary>
        static void n_OnSurfaceChanged_Ljavax_microedition_khronos_opengles_GL10_II(IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, int p2)
        {
            AndroidOpenGLView __this = Java.Lang.Object.GetObject<AndroidOpenGLView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            Javax.Microedition.Khronos.Opengles.IGL10 p0 = Java.Lang.Object.GetObject<Javax.Microedition.Khronos.Opengles.IGL10>(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.OnSurfaceChanged(p0, p1, p2);
        }

        static Delegate GetOnSurfaceCreated_Ljavax_microedition_khronos_opengles_GL10_Ljavax_microedition_khronos_egl_EGLConfig_Handler()
        {
            if (cb_onSurfaceCreated_Ljavax_microedition_khronos_opengles_GL10_Ljavax_microedition_khronos_egl_EGLConfig_ == null)
            {
                cb_onSurfaceCreated_Ljavax_microedition_khronos_opengles_GL10_Ljavax_microedition_khronos_egl_EGLConfig_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr, IntPtr>)n_OnSurfaceCreated_Ljavax_microedition_khronos_opengles_GL10_Ljavax_microedition_khronos_egl_EGLConfig_);
            }
            return cb_onSurfaceCreated_Ljavax_microedition_khronos_opengles_GL10_Ljavax_microedition_khronos_egl_EGLConfig_;
        }

        /// <summary>
        /// Both object arguments belong to the Java caller, so they are wrapped with DoNotTransfer
        /// and not released here.
        /// </summary>
        static void n_OnSurfaceCreated_Ljavax_microedition_khronos_opengles_GL10_Ljavax_microedition_khronos_egl_EGLConfig_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
        {
            AndroidOpenGLView __this = Java.Lang.Object.GetObject<AndroidOpenGLView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            Javax.Microedition.Khronos.Opengles.IGL10 p0 = Java.Lang.Object.GetObject<Javax.Microedition.Khronos.Opengles.IGL10>(native_p0, JniHandleOwnership.DoNotTransfer);
            Javax.Microedition.Khronos.Egl.EGLConfig p1 = Java.Lang.Object.GetObject<Javax.Microedition.Khronos.Egl.EGLConfig>(native_p1, JniHandleOwnership.DoNotTransfer);
            __this.OnSurfaceCreated(p0, p1);
        }

        static Delegate GetRender_Lfm_video_Buffer_Handler()
        {
            if (cb_render_Lfm_video_Buffer_ == null)
            {
                cb_render_Lfm_video_Buffer_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_Render_Lfm_video_Buffer_);
            }
            return cb_render_Lfm_video_Buffer_;
        }

        /// <summary>
        /// Forwards Java's render call to the managed Render, with the Buffer argument wrapped but
        /// not owned.
        /// </summary>
        static void n_Render_Lfm_video_Buffer_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            AndroidOpenGLView __this = Java.Lang.Object.GetObject<AndroidOpenGLView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            Buffer p0 = Java.Lang.Object.GetObject<Buffer>(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.Render(p0);
        }

        /// <summary>
        /// Name associated with a variable of the shader program.
        /// </summary>
        [Register("fm/video/AndroidOpenGLView$ATTRIB", DoNotGenerateAcw = true)]
        public sealed class ATTRIB
            : Java.Lang.Enum
        {
            /// <summary>
            /// Static field IDs of the two enum constants, looked up on first access and then
            /// reused.
            /// </summary>
            static IntPtr TEXCOORD_jfieldId;
            static IntPtr VERTEX_jfieldId;
            /// <summary>
            /// Kept separate from the outer class's handle because it caches the nested Java class.
            /// </summary>
            internal static IntPtr java_class_handle;

            internal ATTRIB(IntPtr javaReference, JniHandleOwnership transfer)
                : base(javaReference, transfer)
            {
            }

            [Register("TEXCOORD")]
            public static ATTRIB Texcoord
            {
                get
                {
                    if (TEXCOORD_jfieldId == IntPtr.Zero)
                    {
                        // The signature names the nested enum type itself, because each constant
                        // is a static field of its own enum class. In JNI names, "$" separates the
                        // nested class name from the outer one.
                        TEXCOORD_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "TEXCOORD", "Lfm/video/AndroidOpenGLView$ATTRIB;");
                    }
                    // The static field is read from Java on every access, and TransferLocalRef
                    // passes the returned local reference to the wrapper to release.
                    IntPtr __ret = JNIEnv.GetStaticObjectField(class_ref, TEXCOORD_jfieldId);
                    return Java.Lang.Object.GetObject<ATTRIB>(__ret, JniHandleOwnership.TransferLocalRef);
                }
            }

            [Register("VERTEX")]
            public static ATTRIB Vertex
            {
                get
                {
                    if (VERTEX_jfieldId == IntPtr.Zero)
                    {
                        VERTEX_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "VERTEX", "Lfm/video/AndroidOpenGLView$ATTRIB;");
                    }
                    IntPtr __ret = JNIEnv.GetStaticObjectField(class_ref, VERTEX_jfieldId);
                    return Java.Lang.Object.GetObject<ATTRIB>(__ret, JniHandleOwnership.TransferLocalRef);
                }
            }

            /// <summary>
            /// Resolves the nested "$ATTRIB" class rather than the view class, and caches it in the
            /// nested java_class_handle.
            /// </summary>
            internal static IntPtr class_ref
            {
                get { return JNIEnv.FindClass("fm/video/AndroidOpenGLView$ATTRIB", ref java_class_handle); }
            }

            protected override IntPtr ThresholdClass
            {
                get { return class_ref; }
            }

            protected override Type ThresholdType
            {
                get { return typeof(ATTRIB); }
            }
        }

        /// <summary>
        /// Name associated with a uniform of the shader program.
        /// </summary>
        [Register("fm/video/AndroidOpenGLView$UNIFORM", DoNotGenerateAcw = true)]
        public sealed class UNIFORM
            : Java.Lang.Enum
        {
            /// <summary>
            /// Field IDs for the U, V and Y constants, each filled on the first access of its
            /// property.
            /// </summary>
            static IntPtr U_jfieldId;
            static IntPtr V_jfieldId;
            static IntPtr Y_jfieldId;
            internal static IntPtr java_class_handle;

            internal UNIFORM(IntPtr javaReference, JniHandleOwnership transfer)
                : base(javaReference, transfer)
            {
            }

            [Register("U")]
            public static UNIFORM U
            {
                get
                {
                    if (U_jfieldId == IntPtr.Zero)
                    {
                        U_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "U", "Lfm/video/AndroidOpenGLView$UNIFORM;");
                    }
                    // Each read fetches the constant from Java afresh and wraps it; only the field
                    // ID is cached.
                    IntPtr __ret = JNIEnv.GetStaticObjectField(class_ref, U_jfieldId);
                    return Java.Lang.Object.GetObject<UNIFORM>(__ret, JniHandleOwnership.TransferLocalRef);
                }
            }

            [Register("V")]
            public static UNIFORM V
            {
                get
                {
                    if (V_jfieldId == IntPtr.Zero)
                    {
                        V_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "V", "Lfm/video/AndroidOpenGLView$UNIFORM;");
                    }
                    IntPtr __ret = JNIEnv.GetStaticObjectField(class_ref, V_jfieldId);
                    return Java.Lang.Object.GetObject<UNIFORM>(__ret, JniHandleOwnership.TransferLocalRef);
                }
            }

            [Register("Y")]
            public static UNIFORM Y
            {
                get
                {
                    if (Y_jfieldId == IntPtr.Zero)
                    {
                        Y_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "Y", "Lfm/video/AndroidOpenGLView$UNIFORM;");
                    }
                    IntPtr __ret = JNIEnv.GetStaticObjectField(class_ref, Y_jfieldId);
                    return Java.Lang.Object.GetObject<UNIFORM>(__ret, JniHandleOwnership.TransferLocalRef);
                }
            }

            internal static IntPtr class_ref
            {
                // Uses the same caching scheme as ATTRIB.class_ref, applied to the nested
                // "$UNIFORM" class.
                get { return JNIEnv.FindClass("fm/video/AndroidOpenGLView$UNIFORM", ref java_class_handle); }
            }

            protected override IntPtr ThresholdClass
            {
                get { return class_ref; }
            }

            protected override Type ThresholdType
            {
                get { return typeof(UNIFORM); }
            }
        }
    }
}
