// Stand-in for Android's android.widget.TextView, EditText, Button and CheckedTextView: they keep their text and raise the text events.
using System;
using System.Text;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
	[Register ("android/widget/TextView", DoNotGenerateAcw = true)]
	public partial class TextView : View
	{
		string text = "";
		Java.Lang.ICharSequence formatted;
		readonly Drawable[] compoundDrawables = new Drawable [4];
		int maxLength = int.MaxValue;

		public TextView (Context context) : base (context) { }

		public TextView (Context context, Android.Util.IAttributeSet attrs) : base (context, attrs) { }

		protected TextView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public string Text {
			get => text;
			set => SetText (value, null);
		}

		public Java.Lang.ICharSequence TextFormatted {
			get => formatted ?? new SpannableString (text);
			set => SetText (value?.ToString (), value);
		}

		void SetText (string value, Java.Lang.ICharSequence f)
		{
			text = value ?? "";
			if (text.Length > maxLength) {
				text = text.Substring (0, maxLength);
				f = null;
			}
			formatted = f;
			AfterTextChanged?.Invoke (this, new AfterTextChangedEventArgs ());
		}

		public void Append (string more) => Text = text + more;

		public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
		public event EventHandler<EditorActionEventArgs> EditorAction;

		/// <summary>The keyboard's action key (or Enter) on this field: raises EditorAction.</summary>
		public void OnEditorAction (ImeAction actionCode) => EditorAction?.Invoke (this, new EditorActionEventArgs (true, actionCode, null));

		public string Hint { get; set; }
		public GravityFlags Gravity { get; set; }
		public InputTypes InputType { get; set; }
		public float TextSize { get; set; } = 14;
		public int CompoundDrawablePadding { get; set; }
		public int LineCount => text.Length == 0 ? 0 : text.Split ('\n').Length;

		public void SetTextSize (Android.Util.ComplexUnitType unit, float size) => TextSize = size;
		public void SetTextColor (Color color) { }
		public void SetTextAppearance (Context context, int resId) { }
		public void SetTypeface (Typeface tf) { }
		public void SetLines (int lines) { }
		public void SetWidth (int pixels) { }
		public void SetCursorVisible (bool visible) { }
		public void SetFilters (IInputFilter[] filters)
		{
			maxLength = int.MaxValue;
			foreach (var filter in filters)
				if (filter is InputFilterLengthFilter length)
					maxLength = Math.Min (maxLength, length.Max);
		}
		public Drawable[] GetCompoundDrawables () => (Drawable[]) compoundDrawables.Clone ();

		public void SetCompoundDrawablesRelativeWithIntrinsicBounds (Drawable start, Drawable top, Drawable end, Drawable bottom)
		{
			compoundDrawables [0] = start; compoundDrawables [1] = top; compoundDrawables [2] = end; compoundDrawables [3] = bottom;
		}

		internal override void DescribeState (StringBuilder into)
		{
			into.Append (" \"").Append (text.Replace ("\n", "\\n")).Append ('"');
			if (text.Length == 0 && !string.IsNullOrEmpty (Hint))
				into.Append (" hint:\"").Append (Hint).Append ('"');
		}

		public partial class EditorActionEventArgs : EventArgs
		{
			public EditorActionEventArgs (bool handled, ImeAction actionId, KeyEvent e) { Handled = handled; ActionId = actionId; Event = e; }
			public bool Handled { get; set; }
			public ImeAction ActionId { get; }
			public KeyEvent Event { get; }
		}
	}

	[Register ("android/widget/EditText", DoNotGenerateAcw = true)]
	public partial class EditText : TextView
	{
		public EditText (Context context) : base (context) { }

		protected EditText (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public void SetSelection (int index) { }
	}

	[Register ("android/widget/Button", DoNotGenerateAcw = true)]
	public partial class Button : TextView
	{
		public Button (Context context) : base (context) { }

		protected Button (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}

	[Register ("android/widget/CheckedTextView", DoNotGenerateAcw = true)]
	public partial class CheckedTextView : TextView
	{
		public CheckedTextView (Context context) : base (context) { }

		protected CheckedTextView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public bool Checked { get; set; }

		internal override void DescribeState (StringBuilder into)
		{
			base.DescribeState (into);
			into.Append (Checked ? " [x]" : " [ ]");
		}
	}
}
