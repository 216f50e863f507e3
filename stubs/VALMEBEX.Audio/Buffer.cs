// Stand-in for the audio library's fm.audio.Buffer binding (no Java library behind it).
using System;
using Android.Runtime;

namespace VALMEBEX.Audio
{
	[global::Android.Runtime.Register ("fm/audio/Buffer", DoNotGenerateAcw=true)]
	public partial class Buffer : global::Java.Lang.Object
	{
		protected Buffer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
