// Stand-in for Android's android.view.View: a view tree node with id, visibility, state, tag and events; draws nothing.
using System;
using System.Text;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;

namespace Android.Views
{
	[Register ("android/view/View", DoNotGenerateAcw = true)]
	public partial class View : Java.Lang.Object
	{
		internal ViewGroup parent;
		IOnClickListener clickListener;

		public View (Context context) { Context = context; }

		public View (Context context, Android.Util.IAttributeSet attrs) : this (context) { }

		protected View (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public Context Context { get; }
		public int Id { get; set; } = -1;
		public ViewStates Visibility { get; set; }
		public bool Enabled { get; set; } = true;
		public bool Clickable { get; set; }
		public bool Focusable { get; set; }
		public bool FocusableInTouchMode { get; set; }
		public bool Activated { get; set; }
		public bool Pressed { get; set; }
		public bool Selected { get; set; }
		public float Alpha { get; set; } = 1;
		public float Rotation { get; set; }
		public TextAlignment TextAlignment { get; set; }
		public bool IsInEditMode => false;
		public bool IsAttachedToWindow => RootView.WindowAttached;
		/// <summary>Set on the root of a window: an activity's content view or a view added through the window manager.</summary>
		internal bool WindowAttached { get; set; }
		public Java.Lang.Object Tag { get; set; }
		public ViewGroup.LayoutParams LayoutParameters { get; set; }
		public Drawable Background { get; set; }
		public IViewParent Parent => parent;
		public Android.OS.IBinder WindowToken => null;
		public int Left { get; set; }
		public int Top { get; set; }
		public int Right { get; set; }
		public int Bottom { get; set; }
		public int Width => Right - Left;
		public int Height => Bottom - Top;

		public View RootView {
			get {
				View v = this;
				while (v.parent != null)
					v = v.parent;
				return v;
			}
		}

		// events and actions

		public event EventHandler Click;
		public event EventHandler<LongClickEventArgs> LongClick;
		public event EventHandler<TouchEventArgs> Touch;
		public event EventHandler<KeyEventArgs> KeyPress;

		public void SetOnClickListener (IOnClickListener l)
		{
			clickListener = l;
			Click = null;
		}

		public virtual bool PerformClick ()
		{
			bool handled = clickListener != null || Click != null;
			clickListener?.OnClick (this);
			Click?.Invoke (this, EventArgs.Empty);
			return handled;
		}

		public virtual bool PerformLongClick ()
		{
			if (LongClick == null)
				return false;
			var e = new LongClickEventArgs (true);
			LongClick (this, e);
			return e.Handled;
		}

		/// <summary>A touch on this view (the host's touch and swipe): raises Touch.</summary>
		internal bool DispatchTouch (MotionEvent e)
		{
			if (Touch == null)
				return false;
			var args = new TouchEventArgs (true, e);
			Touch (this, args);
			return args.Handled;
		}

		/// <summary>A key pressed while this view has focus (the host's back key on an overlay): raises KeyPress.</summary>
		internal bool DispatchKey (KeyEvent e)
		{
			if (KeyPress == null)
				return false;
			var args = new KeyEventArgs (true, e.KeyCode, e);
			KeyPress (this, args);
			return args.Handled;
		}

		public bool Post (Action action)
		{
			Android.OS.Looper.PostToMain (action);
			return true;
		}

		public bool PostDelayed (Action action, long delayMillis)
		{
			Android.OS.Looper.PostToMain (action, delayMillis);
			return true;
		}

		// lookup

		public virtual View FindViewById (int id) => id != -1 && id == Id ? this : null;

		public T FindViewById<T> (int id) where T : View => (T) FindViewById (id);

		public virtual View FindViewWithTag (Java.Lang.Object tag) => tag != null && tag.Equals (Tag) ? this : null;

		// layout and drawing (nothing is drawn)

		public void Layout (int l, int t, int r, int b)
		{
			Left = l; Top = t; Right = r; Bottom = b;
		}

		public void GetLocationOnScreen (int[] location)
		{
			location [0] = Left;
			location [1] = Top;
		}

		protected virtual void OnDraw (Canvas canvas) { }
		public void Invalidate () { }
		public virtual void RequestLayout () { }
		public void ForceLayout () { }
		public void RefreshDrawableState () { }
		public void ScrollTo (int x, int y) { }
		static View focused;   // the one view that has the focus
		public bool HasFocus => focused == this;
		public bool RequestFocus () { focused = this; return true; }
		public void ClearFocus () { if (focused == this) focused = null; }
		public int PaddingLeft { get; private set; }
		public int PaddingRight { get; private set; }
		public void SetPadding (int left, int top, int right, int bottom) { PaddingLeft = left; PaddingRight = right; }
		public virtual void SetBackgroundColor (Color color) => Background = new ColorDrawable (color);
		public void SetBackgroundResource (int resid) { }
		public void SetBackgroundDrawable (Drawable d) => Background = d;

		// screen text for the host (contract point 6)

		/// <summary>One line per visible view: class, id name, state; then its children (list rows from the adapter).</summary>
		internal static void Describe (View root, StringBuilder into, int indent)
		{
			if (root == null || root.Visibility != ViewStates.Visible)
				return;
			into.Append (' ', indent * 2).Append (root.GetType ().Name);
			if (IdName (root) is string name)
				into.Append (" #").Append (name);
			root.DescribeState (into);
			if (!root.Enabled)
				into.Append (" (disabled)");
			into.AppendLine ();
			root.DescribeChildren (into, indent + 1);
		}

		/// <summary>The id's resource name; for an id set in code without a resource name, the number.</summary>
		static string IdName (View v) => v.Id <= 0 ? null : ResourceTable.NameOf (v.Id) ?? v.Id.ToString ();

		internal virtual void DescribeState (StringBuilder into) { }

		internal virtual void DescribeChildren (StringBuilder into, int indent) { }

		/// <summary>The first visible view, depth first, whose id has that resource name.</summary>
		internal static View FindByIdName (View root, string idName)
		{
			if (root == null || root.Visibility != ViewStates.Visible)
				return null;
			if (IdName (root) == idName)
				return root;
			if (root is ViewGroup g) {
				g.BeforeLookup ();
				for (int i = 0; i < g.ChildCount; i++)
					if (FindByIdName (g.GetChildAt (i), idName) is View found)
						return found;
			}
			return null;
		}

		public partial interface IOnClickListener : IJavaObject
		{
			void OnClick (View v);
		}

		public partial class LongClickEventArgs : EventArgs
		{
			public LongClickEventArgs (bool handled) { Handled = handled; }
			public bool Handled { get; set; }
		}

		public partial class TouchEventArgs : EventArgs
		{
			public TouchEventArgs (bool handled, MotionEvent e) { Handled = handled; Event = e; }
			public bool Handled { get; set; }
			public MotionEvent Event { get; }
		}

		public partial class KeyEventArgs : EventArgs
		{
			public KeyEventArgs (bool handled, Keycode keyCode, KeyEvent e) { Handled = handled; KeyCode = keyCode; Event = e; }
			public bool Handled { get; set; }
			public Keycode KeyCode { get; }
			public KeyEvent Event { get; }
		}
	}
}
