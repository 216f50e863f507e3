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
			public Device Started;
			public string StopError;

			public void OnPresenceChanged (Device device, PresenceEvent presenceEvent) { }
			public void OnStartListening (Device device) => Started = device;
			public void OnStopListening (Device device) { }
			public void OnStopListeningWithError (Device device, int errorCode, string errorMessage) => StopError = errorCode + " " + errorMessage;
			public bool ReceivePresenceEvents (Device device) => true;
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
