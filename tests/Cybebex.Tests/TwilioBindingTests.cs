using System;
using Android.Runtime;
using Org.Apache.Commons.Logging;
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

		class CallListener : Java.Lang.Object, IConnectionListener
		{
			public IConnection Dropped;
			public string DropError;

			public void OnConnected (IConnection connection) { }
			public void OnConnecting (IConnection connection) { }
			public void OnDisconnected (IConnection connection) { }
			public void OnDisconnectedWithError (IConnection connection, int errorCode, string errorMessage) => (Dropped, DropError) = (connection, errorCode + " " + errorMessage);
		}

		class Log : Java.Lang.Object, ILog
		{
			public string Warned;

			public bool IsDebugEnabled => false;
			public bool IsErrorEnabled => false;
			public bool IsFatalEnabled => false;
			public bool IsInfoEnabled => false;
			public bool IsTraceEnabled => false;
			public bool IsWarnEnabled => false;
			public void Debug (Java.Lang.Object p0) { }
			public void Debug (Java.Lang.Object p0, Java.Lang.Throwable p1) { }
			public void Error (Java.Lang.Object p0) { }
			public void Error (Java.Lang.Object p0, Java.Lang.Throwable p1) { }
			public void Fatal (Java.Lang.Object p0) { }
			public void Fatal (Java.Lang.Object p0, Java.Lang.Throwable p1) { }
			public void Info (Java.Lang.Object p0) { }
			public void Info (Java.Lang.Object p0, Java.Lang.Throwable p1) { }
			public void Trace (Java.Lang.Object p0) { }
			public void Trace (Java.Lang.Object p0, Java.Lang.Throwable p1) { }
			public void Warn (Java.Lang.Object p0) => Warned = p0.ToString ();
			public void Warn (Java.Lang.Object p0, Java.Lang.Throwable p1) { }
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

		[Fact]
		public void ConnectionEventsAndLogLinesFromJavaReachTheManagedListenerAndLog ()
		{
			var listener = new CallListener ();
			var log = new Log ();
			IntPtr connection = JNIEnv.StartCreateInstance ("com/twilio/client/Connection", "()V");

			JNIEnv.CallVoidMethod (listener.Handle, JNIEnv.GetMethodID (JNIEnv.FindClass ("com/twilio/client/ConnectionListener"), "onDisconnected", "(Lcom/twilio/client/Connection;ILjava/lang/String;)V"),
				new JValue (connection), new JValue (31000), new JValue (JNIEnv.NewString ("call dropped")));
			JNIEnv.CallVoidMethod (log.Handle, JNIEnv.GetMethodID (JNIEnv.FindClass ("org/apache/commons/logging/Log"), "warn", "(Ljava/lang/Object;)V"),
				new JValue (JNIEnv.NewString ("low bandwidth")));

			Assert.Equal (connection, listener.Dropped.Handle);
			Assert.Equal ("31000 call dropped", listener.DropError);
			Assert.Equal ("low bandwidth", log.Warned);
		}
	}
}
