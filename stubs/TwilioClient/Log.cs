// Stand-in for the binding's invoker of org.apache.commons.logging.Log that 005's ILog names (no Java library behind it).
using System;
using Android.Runtime;

namespace Org.Apache.Commons.Logging
{
	/// <summary>Java's calls into a managed ILog arrive here (the handlers that ILog's [Register] names).</summary>
	[Register ("org/apache/commons/logging/Log", DoNotGenerateAcw=true)]
	internal partial class ILogInvoker : global::Java.Lang.Object
	{
		public ILogInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		static ILog Log (IntPtr native__this) => GetObject<ILog> (native__this, JniHandleOwnership.DoNotTransfer);
		static global::Java.Lang.Object Message (IntPtr native_p0) => GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);

		static Delegate Logs (Action<ILog, global::Java.Lang.Object> line) =>
			JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) ((env, t, p0) => line (Log (t), Message (p0))));

		static Delegate Logs (Action<ILog, global::Java.Lang.Object, global::Java.Lang.Throwable> line) =>
			JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) ((env, t, p0, p1) =>
				line (Log (t), Message (p0), GetObject<global::Java.Lang.Throwable> (p1, JniHandleOwnership.DoNotTransfer))));

		static Delegate Answers (Func<ILog, bool> enabled) =>
			JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) ((env, t) => enabled (Log (t))));

		static Delegate GetDebug_Ljava_lang_Object_Handler () => Logs ((log, p0) => log.Debug (p0));
		static Delegate GetDebug_Ljava_lang_Object_Ljava_lang_Throwable_Handler () => Logs ((log, p0, p1) => log.Debug (p0, p1));
		static Delegate GetError_Ljava_lang_Object_Handler () => Logs ((log, p0) => log.Error (p0));
		static Delegate GetError_Ljava_lang_Object_Ljava_lang_Throwable_Handler () => Logs ((log, p0, p1) => log.Error (p0, p1));
		static Delegate GetFatal_Ljava_lang_Object_Handler () => Logs ((log, p0) => log.Fatal (p0));
		static Delegate GetFatal_Ljava_lang_Object_Ljava_lang_Throwable_Handler () => Logs ((log, p0, p1) => log.Fatal (p0, p1));
		static Delegate GetInfo_Ljava_lang_Object_Handler () => Logs ((log, p0) => log.Info (p0));
		static Delegate GetInfo_Ljava_lang_Object_Ljava_lang_Throwable_Handler () => Logs ((log, p0, p1) => log.Info (p0, p1));
		static Delegate GetTrace_Ljava_lang_Object_Handler () => Logs ((log, p0) => log.Trace (p0));
		static Delegate GetTrace_Ljava_lang_Object_Ljava_lang_Throwable_Handler () => Logs ((log, p0, p1) => log.Trace (p0, p1));
		static Delegate GetWarn_Ljava_lang_Object_Handler () => Logs ((log, p0) => log.Warn (p0));
		static Delegate GetWarn_Ljava_lang_Object_Ljava_lang_Throwable_Handler () => Logs ((log, p0, p1) => log.Warn (p0, p1));

		static Delegate GetIsDebugEnabledHandler () => Answers (log => log.IsDebugEnabled);
		static Delegate GetIsErrorEnabledHandler () => Answers (log => log.IsErrorEnabled);
		static Delegate GetIsFatalEnabledHandler () => Answers (log => log.IsFatalEnabled);
		static Delegate GetIsInfoEnabledHandler () => Answers (log => log.IsInfoEnabled);
		static Delegate GetIsTraceEnabledHandler () => Answers (log => log.IsTraceEnabled);
		static Delegate GetIsWarnEnabledHandler () => Answers (log => log.IsWarnEnabled);
	}
}
