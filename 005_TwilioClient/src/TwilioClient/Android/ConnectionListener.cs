using System;
using Android.Runtime;

namespace TwilioClient.Android {
  // Metadata.xml XPath interface reference: path="/api/package[@name='com.twilio.client']/interface[@name='ConnectionListener']"
  [Register ("com/twilio/client/ConnectionListener", "", "TwilioClient.Android.IConnectionListenerInvoker")]
  public interface IConnectionListener : IJavaObject, IDisposable {
    
    // Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.client']/interface[@name='ConnectionListener']/method[@name='onConnected' and count(parameter)=1 and parameter[1][@type='com.twilio.client.Connection']]"
    [Register ("onConnected", "(Lcom/twilio/client/Connection;)V", "GetOnConnected_Lcom_twilio_client_Connection_Handler:TwilioClient.Android.IConnectionListenerInvoker, TwilioClient.Android")]
    void OnConnected (IConnection connection);
    
    // Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.client']/interface[@name='ConnectionListener']/method[@name='onConnecting' and count(parameter)=1 and parameter[1][@type='com.twilio.client.Connection']]"
    [Register ("onConnecting", "(Lcom/twilio/client/Connection;)V", "GetOnConnecting_Lcom_twilio_client_Connection_Handler:TwilioClient.Android.IConnectionListenerInvoker, TwilioClient.Android")]
    void OnConnecting (IConnection connection);

    // Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.client']/interface[@name='ConnectionListener']/method[@name='onDisconnected' and count(parameter)=1 and parameter[1][@type='com.twilio.client.Connection']]"
    [Register ("onDisconnected", "(Lcom/twilio/client/Connection;)V", "GetOnDisconnected_Lcom_twilio_client_Connection_Handler:TwilioClient.Android.IConnectionListenerInvoker, TwilioClient.Android")]
    void OnDisconnected (IConnection connection);

    // Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.client']/interface[@name='ConnectionListener']/method[@name='onDisconnected' and count(parameter)=3 and parameter[1][@type='com.twilio.client.Connection'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.String']]"
    [Register ("onDisconnected", "(Lcom/twilio/client/Connection;ILjava/lang/String;)V", "GetOnDisconnectedWithError_Lcom_twilio_client_Connection_ILjava_lang_String_Handler:TwilioClient.Android.IConnectionListenerInvoker, TwilioClient.Android")]
    void OnDisconnectedWithError (IConnection connection, int errorCode, string errorMessage);

  }
}
