// Stand-in for Android's android.view.Window, WindowManager and WindowManager.LayoutParams: windows added by the app are kept for the host to show.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;

namespace Android.Views
{
	[Register ("android/view/Window", DoNotGenerateAcw = true)]
	public partial class Window : Java.Lang.Object
	{
		internal Window (Context context) { Context = context; }

		public Context Context { get; }
		public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams ();

		public void SetFlags (WindowManagerFlags flags, WindowManagerFlags mask) => Attributes.Flags = (Attributes.Flags & ~mask) | (flags & mask);

		public void SetBackgroundDrawable (Drawable drawable) { }
	}

	[Register ("android/view/WindowManager$LayoutParams", DoNotGenerateAcw = true)]
	public partial class WindowManagerLayoutParams : ViewGroup.LayoutParams
	{
		public WindowManagerLayoutParams () : base (MatchParent, MatchParent) { }

		public WindowManagerLayoutParams (int w, int h, WindowManagerTypes type, WindowManagerFlags flags, Format format) : base (w, h)
		{
			Type = type; Flags = flags; Format = format;
		}

		public WindowManagerTypes Type { get; set; }
		public WindowManagerFlags Flags { get; set; }
		public Format Format { get; set; }
		public GravityFlags Gravity { get; set; }
		public int X { get; set; }
		public int Y { get; set; }
	}

	public partial interface IWindowManager : IViewManager
	{
		Display DefaultDisplay { get; }
		void RemoveViewImmediate (View view);
	}

	/// <summary>The window manager: views added to it are extra windows (overlays) the host shows over the activity.</summary>
	internal sealed partial class WindowManagerImpl : Java.Lang.Object, IWindowManager
	{
		internal static readonly WindowManagerImpl Instance = new WindowManagerImpl ();

		/// <summary>The windows added by the app, oldest first.</summary>
		internal static readonly List<View> Windows = new List<View> ();

		public Display DefaultDisplay { get; } = new Display ();

		public void AddView (View view, ViewGroup.LayoutParams @params)
		{
			view.LayoutParameters = @params;
			view.WindowAttached = true;
			lock (Windows)
				Windows.Add (view);
		}

		public void RemoveView (View view)
		{
			view.WindowAttached = false;
			lock (Windows)
				Windows.Remove (view);
		}

		public void RemoveViewImmediate (View view) => RemoveView (view);
	}
}
