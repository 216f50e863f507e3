// The four binding parts as a caller uses them: a listener or adapter of the caller's own for each (for Twilio also a
// connection listener and a log), which the "Java" side calls once as the library would (here through the JNI
// stand-in, no JVM); each prints what arrived.
using System;
using Android.Runtime;
using Android.Views;
using Mapbox.Annotations;
using Mapbox.Maps;
using Org.Apache.Commons.Logging;
using TwilioClient.Android;
using Audio = VALMEBEX.Audio;
using Video = VALMEBEX.Video;

namespace Bindings
{
	class Program
	{
		class Microphone : Java.Lang.Object, Audio.ICaptureEvent
		{
			public void OnBufferCaptured (Audio.Buffer p0) { }
			public void OnDebugMessageLogged (string p0) { }
			public void OnErrorMessageLogged (string p0) { }
			public void OnFatalMessageLogged (string p0) { }
			public void OnInfoMessageLogged (string p0) => Console.WriteLine ($"VALMEBEX.Audio        ICaptureEvent.OnInfoMessageLogged (\"{p0}\")");
			public void OnWarnMessageLogged (string p0) { }
		}

		class Camera : Java.Lang.Object, Video.ICaptureEvent
		{
			public void OnBufferCaptured (Video.Buffer p0) => Console.WriteLine ($"VALMEBEX.Video        ICaptureEvent.OnBufferCaptured ({Named (p0)})");
			public void OnCameraParameters (Android.Hardware.Camera.Parameters p0) { }
			public void OnDebugMessageLogged (string p0) { }
			public void OnErrorMessageLogged (string p0) { }
			public void OnFatalMessageLogged (string p0) { }
			public void OnInfoMessageLogged (string p0) { }
			public void OnWarnMessageLogged (string p0) { }
		}

		class PlaceAdapter : MapboxMap.MarkerViewAdapter
		{
			public PlaceAdapter () : base (null) { }

			public override View GetView (MarkerView marker, View convertView, ViewGroup parent)
			{
				Console.Write ($"MapboxSDK.Android     MarkerViewAdapter.GetView ({Named (marker)}, {Named (convertView)}, {Named (parent)})");
				return new View (null);
			}

			public override bool OnSelect (MarkerView marker, View convertView, bool reselectionFromRecycling)
			{
				Console.WriteLine ($", OnSelect ({Named (marker)}, {Named (convertView)}, {reselectionFromRecycling})");
				return true;
			}
		}

		class Phone : Java.Lang.Object, IDeviceListener
		{
			public void OnPresenceChanged (Device device, PresenceEvent presenceEvent) { }
			public void OnStartListening (Device device) { }
			public void OnStopListening (Device device) { }
			public void OnStopListeningWithError (Device device, int errorCode, string errorMessage) =>
				Console.WriteLine ($"TwilioClient.Android  IDeviceListener.OnStopListeningWithError ({Named (device)}, {errorCode}, \"{errorMessage}\")");
			public bool ReceivePresenceEvents (Device device) => false;
		}

		class Call : Java.Lang.Object, IConnectionListener
		{
			public void OnConnected (IConnection connection) { }
			public void OnConnecting (IConnection connection) { }
			public void OnDisconnected (IConnection connection) { }
			public void OnDisconnectedWithError (IConnection connection, int errorCode, string errorMessage) =>
				Console.WriteLine ($"TwilioClient.Android  IConnectionListener.OnDisconnectedWithError ({Named (connection)}, {errorCode}, \"{errorMessage}\")");
		}

		class Logbook : Java.Lang.Object, ILog
		{
			public bool IsDebugEnabled => false;
			public bool IsErrorEnabled => true;
			public bool IsFatalEnabled => true;
			public bool IsInfoEnabled => true;
			public bool IsTraceEnabled => false;
			public bool IsWarnEnabled => true;
			public void Debug (Java.Lang.Object p0) { }
			public void Debug (Java.Lang.Object p0, Java.Lang.Throwable p1) { }
			public void Error (Java.Lang.Object p0) { }
			public void Error (Java.Lang.Object p0, Java.Lang.Throwable p1) { }
			public void Fatal (Java.Lang.Object p0) { }
			public void Fatal (Java.Lang.Object p0, Java.Lang.Throwable p1) { }
			public void Info (Java.Lang.Object p0) => Console.WriteLine ($"TwilioClient.Android  ILog.Info (\"{p0}\")");
			public void Info (Java.Lang.Object p0, Java.Lang.Throwable p1) { }
			public void Trace (Java.Lang.Object p0) { }
			public void Trace (Java.Lang.Object p0, Java.Lang.Throwable p1) { }
			public void Warn (Java.Lang.Object p0) { }
			public void Warn (Java.Lang.Object p0, Java.Lang.Throwable p1) { }
		}

		static string Named (IJavaObject value) => value == null ? "null" : JNIEnv.GetClassNameFromInstance (value.Handle) + "@" + value.Handle;

		/// <summary>An object that the Java side made.</summary>
		static IntPtr JavaNew (string javaClass) => JNIEnv.StartCreateInstance (javaClass, "()V");

		/// <summary>What the library's Java code does with the listener it was given: calls the interface's method on it.</summary>
		static void JavaCalls (IJavaObject listener, string javaInterface, string method, string signature, params JValue[] args) =>
			JNIEnv.CallVoidMethod (listener.Handle, JNIEnv.GetMethodID (JNIEnv.FindClass (javaInterface), method, signature), args);

		static void Main ()
		{
			JavaCalls (new Microphone (), "fm/audio/CaptureEvent", "onInfoMessageLogged", "(Ljava/lang/String;)V",
				new JValue (JNIEnv.NewString ("capturing at 16000 Hz")));
			JavaCalls (new Camera (), "fm/video/CaptureEvent", "onBufferCaptured", "(Lfm/video/Buffer;)V", new JValue (JavaNew ("fm/video/Buffer")));

			// The map reports a tap on a marker view to its MarkerViewManager, which asks the caller's adapter.
			var markerViews = new MarkerViewManager (null, null);
			markerViews.AddMarkerViewAdapter (new PlaceAdapter ());
			markerViews.OnClickMarkerView (Java.Lang.Object.GetObject<MarkerView> (JavaNew ("com/mapbox/mapboxsdk/annotations/MarkerView"), JniHandleOwnership.TransferLocalRef));

			JavaCalls (new Phone (), "com/twilio/client/DeviceListener", "onStopListening", "(Lcom/twilio/client/Device;ILjava/lang/String;)V",
				new JValue (JavaNew ("com/twilio/client/Device")), new JValue (31003), new JValue (JNIEnv.NewString ("Connection timeout")));
			JavaCalls (new Call (), "com/twilio/client/ConnectionListener", "onDisconnected", "(Lcom/twilio/client/Connection;ILjava/lang/String;)V",
				new JValue (JavaNew ("com/twilio/client/Connection")), new JValue (31000), new JValue (JNIEnv.NewString ("Call dropped")));
			JavaCalls (new Logbook (), "org/apache/commons/logging/Log", "info", "(Ljava/lang/Object;)V", new JValue (JNIEnv.NewString ("registered for incoming calls")));
		}
	}
}
