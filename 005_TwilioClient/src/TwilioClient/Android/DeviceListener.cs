using System;
using Android.Runtime;

namespace TwilioClient.Android {
  // Metadata.xml XPath interface reference: path="/api/package[@name='com.twilio.client']/interface[@name='DeviceListener']"
  [Register ("com/twilio/client/DeviceListener", "", "TwilioClient.Android.IDeviceListenerInvoker")]
  public interface IDeviceListener : IJavaObject, IDisposable {
    
    // Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.client']/interface[@name='DeviceListener']/method[@name='onPresenceChanged' and count(parameter)=2 and parameter[1][@type='com.twilio.client.Device'] and parameter[2][@type='com.twilio.client.PresenceEvent']]"
    [Register ("onPresenceChanged", "(Lcom/twilio/client/Device;Lcom/twilio/client/PresenceEvent;)V", "GetOnPresenceChanged_Lcom_twilio_client_Device_Lcom_twilio_client_PresenceEvent_Handler:TwilioClient.Android.IDeviceListenerInvoker, TwilioClient.Android")]
    void OnPresenceChanged (global::TwilioClient.Android.Device device, global::TwilioClient.Android.PresenceEvent presenceEvent);

    // Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.client']/interface[@name='DeviceListener']/method[@name='onStartListening' and count(parameter)=1 and parameter[1][@type='com.twilio.client.Device']]"
    [Register ("onStartListening", "(Lcom/twilio/client/Device;)V", "GetOnStartListening_Lcom_twilio_client_Device_Handler:TwilioClient.Android.IDeviceListenerInvoker, TwilioClient.Android")]
    void OnStartListening (global::TwilioClient.Android.Device device);

    // Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.client']/interface[@name='DeviceListener']/method[@name='onStopListening' and count(parameter)=1 and parameter[1][@type='com.twilio.client.Device']]"
    [Register ("onStopListening", "(Lcom/twilio/client/Device;)V", "GetOnStopListening_Lcom_twilio_client_Device_Handler:TwilioClient.Android.IDeviceListenerInvoker, TwilioClient.Android")]
    void OnStopListening (global::TwilioClient.Android.Device device);

    // Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.client']/interface[@name='DeviceListener']/method[@name='onStopListening' and count(parameter)=3 and parameter[1][@type='com.twilio.client.Device'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.String']]"
    [Register ("onStopListening", "(Lcom/twilio/client/Device;ILjava/lang/String;)V", "GetOnStopListeningWithError_Lcom_twilio_client_Device_ILjava_lang_String_Handler:TwilioClient.Android.IDeviceListenerInvoker, TwilioClient.Android")]
    void OnStopListeningWithError (global::TwilioClient.Android.Device device, int errorCode, string errorMessage);

    // Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.client']/interface[@name='DeviceListener']/method[@name='receivePresenceEvents' and count(parameter)=1 and parameter[1][@type='com.twilio.client.Device']]"
    [Register ("receivePresenceEvents", "(Lcom/twilio/client/Device;)Z", "GetReceivePresenceEvents_Lcom_twilio_client_Device_Handler:TwilioClient.Android.IDeviceListenerInvoker, TwilioClient.Android")]
    bool ReceivePresenceEvents (global::TwilioClient.Android.Device device);

  }
}
