// Stand-in for Android's android.widget.CompoundButton, CheckBox, Switch and ToggleButton: checked state with its event; a click toggles; a ToggleButton's text follows its state.
using System;
using System.Text;
using Android.Content;
using Android.Runtime;

namespace Android.Widget
{
	[Register ("android/widget/CompoundButton", DoNotGenerateAcw = true)]
	public abstract partial class CompoundButton : Button
	{
		bool isChecked;

		public CompoundButton (Context context) : base (context) { }

		protected CompoundButton (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public virtual bool Checked {
			get => isChecked;
			set {
				if (isChecked == value)
					return;
				isChecked = value;
				CheckedChange?.Invoke (this, new CheckedChangeEventArgs (value));
			}
		}

		public event EventHandler<CheckedChangeEventArgs> CheckedChange;

		public virtual void Toggle () => Checked = !Checked;

		public override bool PerformClick ()
		{
			Toggle ();
			return base.PerformClick ();
		}

		internal override void DescribeState (StringBuilder into)
		{
			base.DescribeState (into);
			into.Append (Checked ? " [x]" : " [ ]");
		}

		public partial class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs (bool isChecked) { IsChecked = isChecked; }
			public bool IsChecked { get; }
		}
	}

	[Register ("android/widget/CheckBox", DoNotGenerateAcw = true)]
	public partial class CheckBox : CompoundButton
	{
		public CheckBox (Context context) : base (context) { }
		protected CheckBox (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}

	[Register ("android/widget/Switch", DoNotGenerateAcw = true)]
	public partial class Switch : CompoundButton
	{
		public Switch (Context context) : base (context) { }
		protected Switch (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}

	[Register ("android/widget/ToggleButton", DoNotGenerateAcw = true)]
	public partial class ToggleButton : CompoundButton
	{
		public ToggleButton (Context context) : base (context) { Text = "OFF"; }

		/// <summary>As Android's: the button's text follows the state (textOn / textOff), raising the text events.</summary>
		public override bool Checked {
			get => base.Checked;
			set { base.Checked = value; Text = value ? "ON" : "OFF"; }
		}

		protected ToggleButton (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}
}
