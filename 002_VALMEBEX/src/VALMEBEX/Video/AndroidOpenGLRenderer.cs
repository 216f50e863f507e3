/*
 * Exposes a Java renderer class to managed code and lets managed subclasses override its methods.
 * Managed callers reach Java through the Control getter and Destroy. Both look up method IDs
 * lazily on the class reference and choose a virtual or non-virtual JNI call, depending on whether
 * the instance is a managed subclass. In the other direction, Java calls the static n_ methods,
 * which find the managed peer and forward to Control, Destroy, Initialize or Render. The
 * Get...Handler methods supply those entry points, each created once.
 */
using System;
using Android.Runtime;

namespace VALMEBEX.Video
{
    [Register("fm/video/AndroidOpenGLRenderer", DoNotGenerateAcw = true)]
    public partial class AndroidOpenGLRenderer
        : Java.Lang.Object
    {
        /// <summary>
        /// Cached global class reference, filled by the first read of class_ref; it is zero until
        /// then.
        /// </summary>
        internal static IntPtr java_class_handle;
        static IntPtr id_ctor_Landroid_content_Context_Lfm_video_Scale_;
        static Delegate cb_getControl;
        static IntPtr id_getControl;
        static Delegate cb_destroy;
        static IntPtr id_destroy;
        static Delegate cb_initialize_Lfm_video_RenderEvent_;
        static IntPtr id_initialize_Lfm_video_RenderEvent_;
        static Delegate cb_render_Lfm_video_Buffer_;
        static IntPtr id_render_Lfm_video_Buffer_;
        static IntPtr id_runOnUIThread_ZLjava_lang_Runnable_;

        /// <summary>
        /// Used when wrapping an existing Java object; transfer says whether this wrapper takes
        /// over the given reference.
        /// </summary>
        protected AndroidOpenGLRenderer(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Each read goes through FindClass, which looks the class up only while java_class_handle
        /// is still zero and afterwards returns the cached handle.
        /// </summary>
        internal static IntPtr class_ref
        {
            get { return JNIEnv.FindClass("fm/video/AndroidOpenGLRenderer", ref java_class_handle); }
        }

        protected override IntPtr ThresholdClass
        {
            get { return class_ref; }
        }

        /// <summary>
        /// Compared against GetType() in Control and Destroy to tell a direct instance apart from a
        /// managed subclass.
        /// </summary>
        protected override Type ThresholdType
        {
            get { return typeof(AndroidOpenGLRenderer); }
        }

        static Delegate GetGetControlHandler()
        {
            if (cb_getControl == null)
            {
                cb_getControl = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetControl);
            }
            return cb_getControl;
        }

        /// <summary>
        /// Java calls this when getControl reaches a managed override. The returned object is
        /// converted to a fresh local reference that Java then owns.
        /// </summary>
        static IntPtr n_GetControl(IntPtr jnienv, IntPtr native__this)
        {
            AndroidOpenGLRenderer __this = Java.Lang.Object.GetObject<AndroidOpenGLRenderer>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.Control);
        }

        public virtual Java.Lang.Object Control
        {
            [Register("getControl", "()Ljava/lang/Object;", "GetGetControlHandler")]
            get
            {
                if (id_getControl == IntPtr.Zero)
                {
                    id_getControl = JNIEnv.GetMethodID(class_ref, "getControl", "()Ljava/lang/Object;");
                }
                try
                {
                    // For an instance of this exact type, the call dispatches virtually. For a
                    // managed subclass, it calls the Java implementation non-virtually, because a
                    // virtual call would route back into the subclass override and recurse. The
                    // non-virtual method ID is looked up on every such call.
                    if (GetType() == ThresholdType)
                    {
                        return Java.Lang.Object.GetObject<Java.Lang.Object>(JNIEnv.CallObjectMethod(Handle, id_getControl), JniHandleOwnership.TransferLocalRef);
                    }
                    return Java.Lang.Object.GetObject<Java.Lang.Object>(JNIEnv.CallNonvirtualObjectMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "getControl", "()Ljava/lang/Object;")), JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }
        }

        static Delegate GetDestroyHandler()
        {
            if (cb_destroy == null)
            {
                cb_destroy = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_Destroy);
            }
            return cb_destroy;
        }

        /// <summary>
        /// Entry point for Java calling destroy on a managed override; it forwards to the virtual
        /// Destroy.
        /// </summary>
        static void n_Destroy(IntPtr jnienv, IntPtr native__this)
        {
            AndroidOpenGLRenderer __this = Java.Lang.Object.GetObject<AndroidOpenGLRenderer>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.Destroy();
        }

        [Register("destroy", "()V", "GetDestroyHandler")]
        public virtual void Destroy()
        {
            if (id_destroy == IntPtr.Zero)
            {
                id_destroy = JNIEnv.GetMethodID(class_ref, "destroy", "()V");
            }
            try
            {
                // Uses the same dispatch choice as Control, so a managed subclass calling
                // base.Destroy reaches the Java implementation instead of looping back into
                // itself.
                if (GetType() == ThresholdType)
                {
                    JNIEnv.CallVoidMethod(Handle, id_destroy);
                }
                else
                {
                    JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "destroy", "()V"));
                }
            }
            finally
            {
            }
        }

        static Delegate GetInitialize_Lfm_video_RenderEvent_Handler()
        {
            if (cb_initialize_Lfm_video_RenderEvent_ == null)
            {
                cb_initialize_Lfm_video_RenderEvent_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_Initialize_Lfm_video_RenderEvent_);
            }
            return cb_initialize_Lfm_video_RenderEvent_;
        }

        /// <summary>
        /// The RenderEvent argument is wrapped without taking ownership, because the reference
        /// belongs to the Java caller for the length of the call.
        /// </summary>
        static void n_Initialize_Lfm_video_RenderEvent_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            AndroidOpenGLRenderer __this = Java.Lang.Object.GetObject<AndroidOpenGLRenderer>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            IRenderEvent p0 = Java.Lang.Object.GetObject<IRenderEvent>(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.Initialize(p0);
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
        /// Forwards Java's render call and its Buffer argument, wrapped without taking ownership,
        /// to the managed Render.
        /// </summary>
        static void n_Render_Lfm_video_Buffer_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            AndroidOpenGLRenderer __this = Java.Lang.Object.GetObject<AndroidOpenGLRenderer>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            Buffer p0 = Java.Lang.Object.GetObject<Buffer>(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.Render(p0);
        }
    }
}
