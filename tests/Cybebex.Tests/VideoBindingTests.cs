// Binding 002 (VALMEBEX.Video): calls that "Java" makes on a managed fm.video.CaptureEvent reach the C# listener.
using System;
using System.Collections.Generic;
using Android.Runtime;
using VALMEBEX.Video;
using Xunit;

namespace Cybebex.Tests
{
	public class VideoBindingTests
	{
		class Listener : Java.Lang.Object, ICaptureEvent
		{
			public readonly List<object> Received = new List<object> ();
			public void OnBufferCaptured (VALMEBEX.Video.Buffer p0) => Received.Add (p0);
			public void OnCameraParameters (Android.Hardware.Camera.Parameters p0) => Received.Add (p0);
			public void OnDebugMessageLogged (string p0) => Received.Add (p0);
			public void OnErrorMessageLogged (string p0) => Received.Add (p0);
			public void OnFatalMessageLogged (string p0) => Received.Add (p0);
			public void OnInfoMessageLogged (string p0) => Received.Add (p0);
			public void OnWarnMessageLogged (string p0) => Received.Add ("warn: " + p0);
		}

		[Fact]
		public void JavaCaptureCallbacksReachManagedListener ()
		{
			var listener = new Listener ();
			IntPtr cls = JNIEnv.FindClass ("fm/video/CaptureEvent");
			IntPtr frame = JNIEnv.StartCreateInstance ("fm/video/Buffer", "()V");

			JNIEnv.CallVoidMethod (listener.Handle, JNIEnv.GetMethodID (cls, "onBufferCaptured", "(Lfm/video/Buffer;)V"), new JValue (frame));
			JNIEnv.CallVoidMethod (listener.Handle, JNIEnv.GetMethodID (cls, "onWarnMessageLogged", "(Ljava/lang/String;)V"), new JValue (JNIEnv.NewString ("low light")));

			Assert.Equal (2, listener.Received.Count);
			Assert.Equal (frame, Assert.IsType<VALMEBEX.Video.Buffer> (listener.Received [0]).Handle);
			Assert.Equal ("warn: low light", listener.Received [1]);
		}
	}
}
