// Stand-in for the VALMEBEX video library's fm.video.Buffer binding: a captured or rendered video frame.
using System;
using Android.Runtime;

namespace VALMEBEX.Video
{
	[Register ("fm/video/Buffer", DoNotGenerateAcw=true)]
	public partial class Buffer : Java.Lang.Object
	{
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get { return JNIEnv.FindClass ("fm/video/Buffer", ref java_class_handle); }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override Type ThresholdType {
			get { return typeof (Buffer); }
		}

		protected Buffer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}
}
