using System;
using System.Collections.Generic;
using Android.Runtime;
using Android.OS;

namespace TwilioClient.Android {
  // Metadata.xml XPath interface reference: path="/api/package[@name='com.twilio.client']/interface[@name='Connection']"
  [Register ("com/twilio/client/Connection", "", "TwilioClient.Android.IConnectionInvoker")]
  public interface IConnection : global::Android.OS.IParcelable, IJavaObject, IDisposable {
    
    /// <summary>
    /// Unlike the other properties here, Muted pairs two Java methods, isMuted and setMuted with
    /// signature (Z)V, into one C# property; each accessor carries its own Register attribute so
    /// that reading and writing reach different Java methods.
    /// </summary>
    bool Muted {
      // Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.client']/interface[@name='Connection']/method[@name='isMuted' and count(parameter)=0]"
      [Register ("isMuted", "()Z", "GetIsMutedHandler:TwilioClient.Android.IConnectionInvoker, TwilioClient.Android")] get;
      // Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.client']/interface[@name='Connection']/method[@name='setMuted' and count(parameter)=1 and parameter[1][@type='boolean']]"
      [Register ("setMuted", "(Z)V", "GetSetMuted_ZHandler:TwilioClient.Android.IConnectionInvoker, TwilioClient.Android")] set;
    }

    /// <summary>
    /// Read-only; maps to Java isIncoming. Accept, Reject and Ignore below act on a call that came
    /// in, so check this before calling them.
    /// </summary>
    bool IsIncoming {

      // Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.client']/interface[@name='Connection']/method[@name='isIncoming' and count(parameter)=0]"
      [Register ("isIncoming", "()Z", "GetIsIncomingHandler:TwilioClient.Android.IConnectionInvoker, TwilioClient.Android")]
      get;
    }

    /// <summary>
    /// The Java getParameters returns a java.util.Map, declared here as a string-to-string
    /// dictionary; the binding layer converts between the two types.
    /// </summary>
    IDictionary<string, string> Parameters {

      // Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.client']/interface[@name='Connection']/method[@name='getParameters' and count(parameter)=0]"
      [Register ("getParameters", "()Ljava/util/Map;", "GetGetParametersHandler:TwilioClient.Android.IConnectionInvoker, TwilioClient.Android")]
      get;
    }

    /// <summary>
    /// Maps to Java getState, whose return type is the nested Java enum Connection$State, exposed
    /// here as ConnectionState. The $ in the descriptor marks the nested type and must stay in the
    /// signature.
    /// </summary>
    ConnectionState State {

      // Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.client']/interface[@name='Connection']/method[@name='getState' and count(parameter)=0]"
      [Register ("getState", "()Lcom/twilio/client/Connection$State;", "GetGetStateHandler:TwilioClient.Android.IConnectionInvoker, TwilioClient.Android")]
      get;
    }

    // Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.client']/interface[@name='Connection']/method[@name='accept' and count(parameter)=0]"
    [Register ("accept", "()V", "GetAcceptHandler:TwilioClient.Android.IConnectionInvoker, TwilioClient.Android")]
    void Accept ();

    // Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.client']/interface[@name='Connection']/method[@name='disconnect' and count(parameter)=0]"
    [Register ("disconnect", "()V", "GetDisconnectHandler:TwilioClient.Android.IConnectionInvoker, TwilioClient.Android")]
    void Disconnect ();

    // Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.client']/interface[@name='Connection']/method[@name='ignore' and count(parameter)=0]"
    [Register ("ignore", "()V", "GetIgnoreHandler:TwilioClient.Android.IConnectionInvoker, TwilioClient.Android")]
    void Ignore ();

    // Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.client']/interface[@name='Connection']/method[@name='reject' and count(parameter)=0]"
    [Register ("reject", "()V", "GetRejectHandler:TwilioClient.Android.IConnectionInvoker, TwilioClient.Android")]
    void Reject ();

    // Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.client']/interface[@name='Connection']/method[@name='sendDigits' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
    [Register ("sendDigits", "(Ljava/lang/String;)V", "GetSendDigits_Ljava_lang_String_Handler:TwilioClient.Android.IConnectionInvoker, TwilioClient.Android")]
    void SendDigits (string digits);
    
    // Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.client']/interface[@name='Connection']/method[@name='setConnectionListener' and count(parameter)=1 and parameter[1][@type='com.twilio.client.ConnectionListener']]"
    [Register ("setConnectionListener", "(Lcom/twilio/client/ConnectionListener;)V", "GetSetConnectionListener_Lcom_twilio_client_ConnectionListener_Handler:TwilioClient.Android.IConnectionInvoker, TwilioClient.Android")]
    void SetConnectionListener (IConnectionListener connectionListener);

  }
}
