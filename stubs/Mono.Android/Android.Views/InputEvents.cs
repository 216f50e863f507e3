// Stand-in for Android's android.view.InputEvent, MotionEvent and KeyEvent: plain value holders made by the host.
using System;
using Android.Runtime;

namespace Android.Views
{
	[Register ("android/view/InputEvent", DoNotGenerateAcw = true)]
	public abstract partial class InputEvent : Java.Lang.Object
	{
		internal InputEvent () { }
	}

	[Register ("android/view/MotionEvent", DoNotGenerateAcw = true)]
	public sealed partial class MotionEvent : InputEvent
	{
		internal MotionEvent (MotionEventActions action, float x, float y) { Action = action; X = x; Y = y; }

		public MotionEventActions Action { get; }
		public float X { get; }
		public float Y { get; }
	}

	[Register ("android/view/KeyEvent", DoNotGenerateAcw = true)]
	public partial class KeyEvent : InputEvent
	{
		internal KeyEvent (Keycode code) { KeyCode = code; }

		public Keycode KeyCode { get; }
	}
}
