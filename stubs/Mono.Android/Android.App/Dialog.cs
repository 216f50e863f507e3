// Stand-in for Android's android.app.Dialog, AlertDialog (+Builder) and ProgressDialog: a shown dialog is kept by the
// device (DeviceHost.Dialogs), which shows its title, message, view and buttons and can press them.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
	[Register ("android/app/Dialog", DoNotGenerateAcw = true)]
	public partial class Dialog : Java.Lang.Object, IDialogInterface
	{
		Window window;

		public Dialog (Context context) { Context = context; }

		protected Dialog (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public Context Context { get; }

		/// <summary>The activity whose window the dialog belongs to (it goes when the activity is destroyed).</summary>
		internal Activity Owner {
			get {
				var c = Context;
				while (c is ContextWrapper w && !(c is Activity))
					c = w.BaseContext;
				return c as Activity;
			}
		}

		internal string Title;
		internal View ContentView;

		public bool IsShowing { get; private set; }

		public Window Window => window ??= (Window) DeviceHost.Make (typeof (Window), Context);

		public bool RequestWindowFeature (int featureId) => true;

		public void SetContentView (int layoutResID)
		{
			if (ResourceTable.LayoutFile (layoutResID) != null)
				SetContentView (LayoutInflater.From (Context).Inflate (layoutResID, (ViewGroup) null));
		}

		public void SetContentView (View view) => ContentView = view;

		public void Show ()
		{
			if (IsShowing)
				return;
			IsShowing = true;
			DeviceHost.ShowDialog (this);
		}

		public void Hide ()
		{
			IsShowing = false;
			DeviceHost.RemoveDialog (this);
		}

		public void Dismiss ()
		{
			if (!IsShowing)
				return;
			Hide ();
		}

		public void Cancel () => Dismiss ();
	}

	[Register ("android/app/AlertDialog", DoNotGenerateAcw = true)]
	public partial class AlertDialog : Dialog
	{
		internal string Message;
		internal readonly Dictionary<DialogButtonType, (string Text, EventHandler<DialogClickEventArgs> Handler)> Buttons =
			new Dictionary<DialogButtonType, (string, EventHandler<DialogClickEventArgs>)> ();

		protected internal AlertDialog (Context context) : base (context) { }

		public void SetInverseBackgroundForced (bool forceInverseBackground) { }

		/// <summary>Presses a button: its handler runs, then the dialog goes.</summary>
		internal void Press (DialogButtonType which)
		{
			if (Buttons.TryGetValue (which, out var b))
				b.Handler?.Invoke (this, new DialogClickEventArgs ((int) which));
			Dismiss ();
		}

		[Register ("android/app/AlertDialog$Builder", DoNotGenerateAcw = true)]
		public partial class Builder : Java.Lang.Object
		{
			readonly AlertDialog dialog;

			public Builder (Context context) { dialog = new AlertDialog (context); }

			public Builder SetTitle (string title) { dialog.Title = title; return this; }

			public Builder SetMessage (string message) { dialog.Message = message; return this; }

			public Builder SetView (View view) { dialog.ContentView = view; return this; }

			public Builder SetPositiveButton (string text, EventHandler<DialogClickEventArgs> handler) => Button (DialogButtonType.Positive, text, handler);

			public Builder SetNegativeButton (string text, EventHandler<DialogClickEventArgs> handler) => Button (DialogButtonType.Negative, text, handler);

			Builder Button (DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)
			{
				dialog.Buttons [which] = (text, handler);
				return this;
			}

			public AlertDialog Create () => dialog;

			public AlertDialog Show ()
			{
				dialog.Show ();
				return dialog;
			}
		}
	}

	[Register ("android/app/ProgressDialog", DoNotGenerateAcw = true)]
	public partial class ProgressDialog : AlertDialog
	{
		public ProgressDialog (Context context) : base (context) { }

		public static ProgressDialog Show (Context context, string title, string message, bool indeterminate)
		{
			var dialog = new ProgressDialog (context) { Title = title, Message = message };
			dialog.Show ();
			return dialog;
		}
	}
}
