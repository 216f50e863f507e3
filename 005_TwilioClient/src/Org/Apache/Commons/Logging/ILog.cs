using System;
using Android.Runtime;

namespace Org.Apache.Commons.Logging {
  // Metadata.xml XPath interface reference: path="/api/package[@name='org.apache.commons.logging']/interface[@name='Log']"
  [Obsolete ("This class is obsoleted in this android platform")]
  [Register ("org/apache/commons/logging/Log", "", "Org.Apache.Commons.Logging.ILogInvoker")]
  public interface ILog : IJavaObject, IDisposable {
    
    // Metadata.xml XPath method reference: path="/api/package[@name='org.apache.commons.logging']/interface[@name='Log']/method[@name='debug' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
    [Register ("debug", "(Ljava/lang/Object;)V", "GetDebug_Ljava_lang_Object_Handler:Org.Apache.Commons.Logging.ILogInvoker, TwilioClient.Android")]
    void Debug (global::Java.Lang.Object p0);
    
    // Metadata.xml XPath method reference: path="/api/package[@name='org.apache.commons.logging']/interface[@name='Log']/method[@name='debug' and count(parameter)=2 and parameter[1][@type='java.lang.Object'] and parameter[2][@type='java.lang.Throwable']]"
    [Register ("debug", "(Ljava/lang/Object;Ljava/lang/Throwable;)V", "GetDebug_Ljava_lang_Object_Ljava_lang_Throwable_Handler:Org.Apache.Commons.Logging.ILogInvoker, TwilioClient.Android")]
    void Debug (global::Java.Lang.Object p0, global::Java.Lang.Throwable p1);

    // Metadata.xml XPath method reference: path="/api/package[@name='org.apache.commons.logging']/interface[@name='Log']/method[@name='error' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
    [Register ("error", "(Ljava/lang/Object;)V", "GetError_Ljava_lang_Object_Handler:Org.Apache.Commons.Logging.ILogInvoker, TwilioClient.Android")]
    void Error (global::Java.Lang.Object p0);

    // Metadata.xml XPath method reference: path="/api/package[@name='org.apache.commons.logging']/interface[@name='Log']/method[@name='error' and count(parameter)=2 and parameter[1][@type='java.lang.Object'] and parameter[2][@type='java.lang.Throwable']]"
    [Register ("error", "(Ljava/lang/Object;Ljava/lang/Throwable;)V", "GetError_Ljava_lang_Object_Ljava_lang_Throwable_Handler:Org.Apache.Commons.Logging.ILogInvoker, TwilioClient.Android")]
    void Error (global::Java.Lang.Object p0, global::Java.Lang.Throwable p1);

    // Metadata.xml XPath method reference: path="/api/package[@name='org.apache.commons.logging']/interface[@name='Log']/method[@name='fatal' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
    [Register ("fatal", "(Ljava/lang/Object;)V", "GetFatal_Ljava_lang_Object_Handler:Org.Apache.Commons.Logging.ILogInvoker, TwilioClient.Android")]
    void Fatal (global::Java.Lang.Object p0);

    // Metadata.xml XPath method reference: path="/api/package[@name='org.apache.commons.logging']/interface[@name='Log']/method[@name='fatal' and count(parameter)=2 and parameter[1][@type='java.lang.Object'] and parameter[2][@type='java.lang.Throwable']]"
    [Register ("fatal", "(Ljava/lang/Object;Ljava/lang/Throwable;)V", "GetFatal_Ljava_lang_Object_Ljava_lang_Throwable_Handler:Org.Apache.Commons.Logging.ILogInvoker, TwilioClient.Android")]
    void Fatal (global::Java.Lang.Object p0, global::Java.Lang.Throwable p1);

    // Metadata.xml XPath method reference: path="/api/package[@name='org.apache.commons.logging']/interface[@name='Log']/method[@name='info' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
    [Register ("info", "(Ljava/lang/Object;)V", "GetInfo_Ljava_lang_Object_Handler:Org.Apache.Commons.Logging.ILogInvoker, TwilioClient.Android")]
    void Info (global::Java.Lang.Object p0);

    // Metadata.xml XPath method reference: path="/api/package[@name='org.apache.commons.logging']/interface[@name='Log']/method[@name='info' and count(parameter)=2 and parameter[1][@type='java.lang.Object'] and parameter[2][@type='java.lang.Throwable']]"
    [Register ("info", "(Ljava/lang/Object;Ljava/lang/Throwable;)V", "GetInfo_Ljava_lang_Object_Ljava_lang_Throwable_Handler:Org.Apache.Commons.Logging.ILogInvoker, TwilioClient.Android")]
    void Info (global::Java.Lang.Object p0, global::Java.Lang.Throwable p1);

    // Metadata.xml XPath method reference: path="/api/package[@name='org.apache.commons.logging']/interface[@name='Log']/method[@name='isDebugEnabled' and count(parameter)=0]"
    bool IsDebugEnabled {
      // The Java getter isDebugEnabled maps to a read-only C# property, so the Register attribute
      // sits on the get accessor rather than on the property; moving it to the property would
      // leave the getter unbound to the Java method. Callers can check this before building an
      // expensive message object for Debug.
      [Register ("isDebugEnabled", "()Z", "GetIsDebugEnabledHandler:Org.Apache.Commons.Logging.ILogInvoker, TwilioClient.Android")] get;
    }
    
    // Metadata.xml XPath method reference: path="/api/package[@name='org.apache.commons.logging']/interface[@name='Log']/method[@name='isErrorEnabled' and count(parameter)=0]"
    bool IsErrorEnabled {
      // Same mapping as IsDebugEnabled: the attribute on the getter binds it to Java
      // isErrorEnabled with signature ()Z, where Z is the JNI code for a boolean return. Changing
      // the signature string breaks the lookup at run time, not at compile time.
      [Register ("isErrorEnabled", "()Z", "GetIsErrorEnabledHandler:Org.Apache.Commons.Logging.ILogInvoker, TwilioClient.Android")] get;
    }

    // Metadata.xml XPath method reference: path="/api/package[@name='org.apache.commons.logging']/interface[@name='Log']/method[@name='isFatalEnabled' and count(parameter)=0]"
    bool IsFatalEnabled {
      // Binds to Java isFatalEnabled. The handler name after the colon must match a static method
      // in ILogInvoker in the TwilioClient.Android assembly; renaming either side leaves calls
      // from Java unresolved.
      [Register ("isFatalEnabled", "()Z", "GetIsFatalEnabledHandler:Org.Apache.Commons.Logging.ILogInvoker, TwilioClient.Android")] get;
    }

    // Metadata.xml XPath method reference: path="/api/package[@name='org.apache.commons.logging']/interface[@name='Log']/method[@name='isInfoEnabled' and count(parameter)=0]"
    bool IsInfoEnabled {
      // Binds to Java isInfoEnabled. Each level has its own check, so one level being enabled says
      // nothing about the others; query the level you are about to log at.
      [Register ("isInfoEnabled", "()Z", "GetIsInfoEnabledHandler:Org.Apache.Commons.Logging.ILogInvoker, TwilioClient.Android")] get;
    }

    // Metadata.xml XPath method reference: path="/api/package[@name='org.apache.commons.logging']/interface[@name='Log']/method[@name='isTraceEnabled' and count(parameter)=0]"
    bool IsTraceEnabled {
      // Binds to Java isTraceEnabled. Trace has both a one-argument and a two-argument overload
      // below, told apart in Java only by their JNI signatures, so each Register entry must keep
      // its exact descriptor.
      [Register ("isTraceEnabled", "()Z", "GetIsTraceEnabledHandler:Org.Apache.Commons.Logging.ILogInvoker, TwilioClient.Android")] get;
    }

    // Metadata.xml XPath method reference: path="/api/package[@name='org.apache.commons.logging']/interface[@name='Log']/method[@name='isWarnEnabled' and count(parameter)=0]"
    bool IsWarnEnabled {
      // Binds to Java isWarnEnabled, the last of the six level checks. As with the others there is
      // no setter, because the Java interface only declares the query.
      [Register ("isWarnEnabled", "()Z", "GetIsWarnEnabledHandler:Org.Apache.Commons.Logging.ILogInvoker, TwilioClient.Android")] get;
    }

    // Metadata.xml XPath method reference: path="/api/package[@name='org.apache.commons.logging']/interface[@name='Log']/method[@name='trace' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
    [Register ("trace", "(Ljava/lang/Object;)V", "GetTrace_Ljava_lang_Object_Handler:Org.Apache.Commons.Logging.ILogInvoker, TwilioClient.Android")]
    void Trace (global::Java.Lang.Object p0);

    // Metadata.xml XPath method reference: path="/api/package[@name='org.apache.commons.logging']/interface[@name='Log']/method[@name='trace' and count(parameter)=2 and parameter[1][@type='java.lang.Object'] and parameter[2][@type='java.lang.Throwable']]"
    [Register ("trace", "(Ljava/lang/Object;Ljava/lang/Throwable;)V", "GetTrace_Ljava_lang_Object_Ljava_lang_Throwable_Handler:Org.Apache.Commons.Logging.ILogInvoker, TwilioClient.Android")]
    void Trace (global::Java.Lang.Object p0, global::Java.Lang.Throwable p1);

    // Metadata.xml XPath method reference: path="/api/package[@name='org.apache.commons.logging']/interface[@name='Log']/method[@name='warn' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
    [Register ("warn", "(Ljava/lang/Object;)V", "GetWarn_Ljava_lang_Object_Handler:Org.Apache.Commons.Logging.ILogInvoker, TwilioClient.Android")]
    void Warn (global::Java.Lang.Object p0);

    // Metadata.xml XPath method reference: path="/api/package[@name='org.apache.commons.logging']/interface[@name='Log']/method[@name='warn' and count(parameter)=2 and parameter[1][@type='java.lang.Object'] and parameter[2][@type='java.lang.Throwable']]"
    [Register ("warn", "(Ljava/lang/Object;Ljava/lang/Throwable;)V", "GetWarn_Ljava_lang_Object_Ljava_lang_Throwable_Handler:Org.Apache.Commons.Logging.ILogInvoker, TwilioClient.Android")]
    void Warn (global::Java.Lang.Object p0, global::Java.Lang.Throwable p1);

  }
}
