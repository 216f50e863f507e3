using System;
using Android.Runtime;
using TwilioClient.Android;
using Xunit;

namespace Cybebex.Tests
{
	public class TwilioBindingTests
	{
		class Listener : Java.Lang.Object, IDeviceListener
		{
			public TwilioClient.Android.Device Started;
			public string StopError;

			public void OnPresenceChanged (TwilioClient.Android.Device device, PresenceEvent presenceEvent) { }
			public void OnStartListening (TwilioClient.Android.Device device) => Started = device;
			public void OnStopListening (TwilioClient.Android.Device device) { }
			public void OnStopListeningWithError (TwilioClient.Android.Device device, int errorCode, string errorMessage) => StopError = errorCode + " " + errorMessage;
			public bool ReceivePresenceEvents (TwilioClient.Android.Device device) => true;
		}

		[Fact]
		public void DeviceEventsFromJavaReachTheManagedListener ()
		{
			var listener = new Listener ();
			IntPtr deviceListener = JNIEnv.FindClass ("com/twilio/client/DeviceListener");
			IntPtr device = JNIEnv.StartCreateInstance ("com/twilio/client/Device", "()V");

			JNIEnv.CallVoidMethod (listener.Handle, JNIEnv.GetMethodID (deviceListener, "onStartListening", "(Lcom/twilio/client/Device;)V"), new JValue (device));
			JNIEnv.CallVoidMethod (listener.Handle, JNIEnv.GetMethodID (deviceListener, "onStopListening", "(Lcom/twilio/client/Device;ILjava/lang/String;)V"),
				new JValue (device), new JValue (31205), new JValue (JNIEnv.NewString ("token expired")));
			bool wantsPresence = JNIEnv.CallBooleanMethod (listener.Handle, JNIEnv.GetMethodID (deviceListener, "receivePresenceEvents", "(Lcom/twilio/client/Device;)Z"), new JValue (device));

			Assert.Equal (device, listener.Started.Handle);
			Assert.Equal ("31205 token expired", listener.StopError);
			Assert.True (wantsPresence);
		}
	}
}
