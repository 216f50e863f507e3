// Stand-in for Android's android.view constants as the Xamarin enums the app uses.
using System;

namespace Android.Views
{
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

	[Flags]
	public enum GravityFlags { NoGravity = 0, CenterHorizontal = 1, Left = 3, Right = 5, CenterVertical = 16, Top = 48, Bottom = 80, Center = 17 }

	public enum Keycode { Back = 4, Enter = 66 }

	[Flags]
	public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3, Mask = 255 }

	[Flags]
	public enum ShowAsAction { Never = 0, IfRoom = 1, Always = 2, WithText = 4, CollapseActionView = 8 }

	[Flags]
	public enum SoftInput { AdjustPan = 32 }

	public enum SurfaceOrientation { Rotation0 = 0, Rotation90 = 1, Rotation180 = 2, Rotation270 = 3 }

	public enum WindowFeatures { NoTitle = 1, ActionBar = 8 }

	[Flags]
	public enum WindowManagerFlags { NotFocusable = 8, NotTouchModal = 32, Fullscreen = 1024 }

	public enum WindowManagerTypes { PriorityPhone = 2007 }

	public enum TextAlignment { Inherit = 0, Gravity = 1, TextStart = 2, TextEnd = 3, Center = 4 }
}
