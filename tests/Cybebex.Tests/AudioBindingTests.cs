using System;
using System.Collections.Generic;
using Android.Runtime;
using VALMEBEX.Audio;
using Buffer = VALMEBEX.Audio.Buffer;
using Xunit;

namespace Cybebex.Tests
{
	public class AudioBindingTests
	{
		class CaptureListener : Java.Lang.Object, ICaptureEvent
		{
			public readonly List<string> Messages = new List<string> ();
			public Buffer Captured;

			public void OnBufferCaptured (Buffer p0) => Captured = p0;
			public void OnDebugMessageLogged (string p0) => Messages.Add ("debug " + p0);
			public void OnErrorMessageLogged (string p0) => Messages.Add ("error " + p0);
			public void OnFatalMessageLogged (string p0) => Messages.Add ("fatal " + p0);
			public void OnInfoMessageLogged (string p0) => Messages.Add ("info " + p0);
			public void OnWarnMessageLogged (string p0) => Messages.Add ("warn " + p0);
		}

		[Fact]
		public void JavaCallbacksReachTheManagedListenerThroughTheInvokerHandlers ()
		{
			var listener = new CaptureListener ();
			IntPtr captureEvent = JNIEnv.FindClass ("fm/audio/CaptureEvent");
			IntPtr buffer = JNIEnv.StartCreateInstance ("fm/audio/Buffer", "()V");

			JNIEnv.CallVoidMethod (listener.Handle, JNIEnv.GetMethodID (captureEvent, "onWarnMessageLogged", "(Ljava/lang/String;)V"),
				new JValue (JNIEnv.NewString ("low level")));
			JNIEnv.CallVoidMethod (listener.Handle, JNIEnv.GetMethodID (captureEvent, "onBufferCaptured", "(Lfm/audio/Buffer;)V"), new JValue (buffer));

			Assert.Equal (new [] { "warn low level" }, listener.Messages);
			Assert.Equal (buffer, listener.Captured.Handle);
		}
	}
}
