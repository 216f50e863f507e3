/*
 * Binds a Java interface, a runnable that also exposes an exception, to managed code in both
 * directions. The nested invoker class wraps a Java object that implements the interface, so
 * managed callers can call run and read Exception through JNI. When Java calls into a managed
 * implementation, the static n_ methods receive raw pointers, look up the managed peer and forward
 * the call. The Get...Handler methods hand those entry points to the runtime, creating each
 * delegate only once. Method IDs are looked up lazily on the class reference that the constructor
 * pins, and Dispose releases that reference.
 */
using System;
using Android.Runtime;
using Java.Lang;

namespace VALMEBEX.Video
{
    public partial class AndroidOpenGLRenderer
    {
        [Register("fm/video/AndroidOpenGLRenderer$RunnableWithException", DoNotGenerateAcw = true)]
        internal class IRunnableWithExceptionInvoker
            : Java.Lang.Object, IRunnableWithException
        {
            /// <summary>
            /// Resolved when the type is first used; Validate checks every incoming handle against
            /// it.
            /// </summary>
            static IntPtr java_class_ref = JNIEnv.FindClass("fm/video/AndroidOpenGLRenderer$RunnableWithException");

            /// <summary>
            /// Global reference to the runtime class of the wrapped object, so method lookups see
            /// the concrete class. It is owned by this instance and freed in Dispose.
            /// </summary>
            IntPtr class_ref;
            static Delegate cb_getException;
            IntPtr id_getException;
            static Delegate cb_run;
            IntPtr id_run;

            /// <summary>
            /// Validate runs inside the base call, so a handle of the wrong Java type throws before
            /// any wrapper state exists. The local class reference is turned into a global one and
            /// then deleted at once, because local references only last for the current native
            /// call.
            /// </summary>
            public IRunnableWithExceptionInvoker(IntPtr handle, JniHandleOwnership transfer)
                : base(Validate(handle), transfer)
            {
                IntPtr local_ref = JNIEnv.GetObjectClass(Handle);
                class_ref = JNIEnv.NewGlobalRef(local_ref);
                JNIEnv.DeleteLocalRef(local_ref);
            }

            protected override IntPtr ThresholdClass
            {
                get { return class_ref; }
            }

            protected override System.Type ThresholdType
            {
                get { return typeof(IRunnableWithExceptionInvoker); }
            }

            public static IRunnableWithException GetObject(IntPtr handle, JniHandleOwnership transfer)
            {
                return Java.Lang.Object.GetObject<IRunnableWithException>(handle, transfer);
            }

            static IntPtr Validate(IntPtr handle)
            {
                if (!JNIEnv.IsInstanceOf(handle, java_class_ref))
                {
                    throw new InvalidCastException(string.Format("Unable to convert instance of type '{0}' to type '{1}'.", JNIEnv.GetClassNameFromInstance(handle), "fm.video.AndroidOpenGLRenderer.RunnableWithException"));
                }
                return handle;
            }

            protected override void Dispose(bool disposing)
            {
                // Zeroing class_ref after the delete makes a second Dispose skip the delete,
                // instead of freeing the same global reference twice.
                if (class_ref != IntPtr.Zero)
                {
                    JNIEnv.DeleteGlobalRef(class_ref);
                }
                class_ref = IntPtr.Zero;
                base.Dispose(disposing);
            }

            /// <summary>
            /// The runtime calls this when it binds getException. The delegate is created on the
            /// first call and kept in a static field, so it stays reachable while Java may still
            /// call it.
            /// </summary>
            static Delegate GetGetExceptionHandler()
            {
                if (cb_getException == null)
                {
                    cb_getException = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetException);
                }
                return cb_getException;
            }

            /// <summary>
            /// Entry point for Java calling getException on a managed implementation. DoNotTransfer
            /// leaves ownership of native__this with the caller, and the result goes back as a new
            /// local reference that Java receives as the return value.
            /// </summary>
            static IntPtr n_GetException(IntPtr jnienv, IntPtr native__this)
            {
                IRunnableWithException __this = Java.Lang.Object.GetObject<IRunnableWithException>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return JNIEnv.ToLocalJniHandle(__this.Exception);
            }

            public Java.Lang.Exception Exception
            {
                get
                {
                    if (id_getException == IntPtr.Zero)
                    {
                        // "()Ljava/lang/Exception;" is the JNI signature of a method that takes no
                        // arguments and returns java.lang.Exception. The ID is cached in the
                        // instance field after the first lookup.
                        id_getException = JNIEnv.GetMethodID(class_ref, "getException", "()Ljava/lang/Exception;");
                    }
                    // TransferLocalRef lets the managed wrapper take over the local reference
                    // returned by the call and release it later.
                    return Java.Lang.Object.GetObject<Java.Lang.Exception>(JNIEnv.CallObjectMethod(Handle, id_getException), JniHandleOwnership.TransferLocalRef);
                }
            }

            static Delegate GetRunHandler()
            {
                if (cb_run == null)
                {
                    cb_run = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_Run);
                }
                return cb_run;
            }

            /// <summary>
            /// Looks up the peer in the same way as n_GetException, then runs the managed Run;
            /// nothing is returned to Java.
            /// </summary>
            static void n_Run(IntPtr jnienv, IntPtr native__this)
            {
                IRunnableWithException __this = Java.Lang.Object.GetObject<IRunnableWithException>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                __this.Run();
            }

            public void Run()
            {
                if (id_run == IntPtr.Zero)
                {
                    id_run = JNIEnv.GetMethodID(class_ref, "run", "()V");
                }
                // Calls run on the Java object virtually, so the Java class's own override runs.
                JNIEnv.CallVoidMethod(Handle, id_run);
            }
        }

        /// <summary>
        /// Runnable that may have a pending exception.
        /// </summary>
        [Register("fm/video/AndroidOpenGLRenderer$RunnableWithException", "", "VALMEBEX.Video.AndroidOpenGLRenderer/IRunnableWithExceptionInvoker")]
        public partial interface IRunnableWithException : IRunnable
        {
            /// <summary>
            /// Pending exception that occurred while the runnable was executed.
            /// </summary>
            Java.Lang.Exception Exception
            {
                [Register("getException", "()Ljava/lang/Exception;", "GetGetExceptionHandler:VALMEBEX.Video.AndroidOpenGLRenderer/IRunnableWithExceptionInvoker, VALMEBEX.Video")]
                get;
            }
        }
    }
}
